/*
 * Shows and edits the stirrups of one pillar in its right view, using the entity reached through
 * mView. The constructor copies the entity's data into fields and then builds a Trunk. The Trunk
 * splits the height into a bottom densified zone, a middle zone, a top densified zone and a beam
 * zone, and adds lap zones from the view steels. Draw paints dimensions, spec texts, the trunk
 * lines and the top and bottom distance markers. ReceiveInput, MoveGrip and GuGrip change the
 * fields, and ReceiveInput rebuilds the trunk where the change affects it. SaveToVertSteel writes
 * the fields back to the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Forming;
using Grand;
using System.Drawing;

namespace PillarProject
{
    /// <summary>
    /// 设计视图中的箍筋
    /// </summary>
    class ViewGuJin : Figure
    {
        /// <summary>
        /// Built only by CreateTrunk, and null when there is no shape or ZJ1 is zero; Draw2 draws
        /// nothing then.
        /// </summary>
        Trunk mTrunk;
        /// <summary>
        /// 中轴线坐标
        /// </summary>
        internal int X;
        /// <summary>
        /// 右视图实体
        /// </summary>
        internal RightView mView;
        /// <summary>
        /// A copy of the steels given to the constructor; CreateTrunk reads their JB.ZJ, JieType, Y
        /// and JieLength.
        /// </summary>
        ViewSteelBase[] mViewSteels;

        /// <summary>
        /// 上表面距离
        /// </summary>
        internal int mTopDis;
        /// <summary>
        /// 下表面距离
        /// </summary>
        internal int mBotDis;
        /// <summary>
        /// 下水平面
        /// </summary>
        int mBotLevel;
        /// <summary>
        /// 箍筋高度
        /// </summary>
        int mHeight;
        /// <summary>
        /// 箍筋规格
        /// </summary>
        JB_2ZJ_2JJ_BTE mJb;
        /// <summary>
        /// Spec for the beam zone; when it is null, the beam piece reuses the Bottom or Top spec of
        /// mJb.
        /// </summary>
        JB_ZJ_JJ? mJb2;
        /// <summary>
        /// 梁高度
        /// </summary>
        ushort mBeamHeight;
        /// <summary>
        /// Exposed through ZsDa; Clone shares the same list object with the copy.
        /// </summary>
        List<double[]> mZsDa;
        /// <summary>
        /// Exposed through ZsNoDa; Clone shares this list by reference as well.
        /// </summary>
        List<double[]> mZsNoDa;
        /// <summary>
        /// Both this and Shape give null when mView is null, but the constructor, the Height setter
        /// and SaveToVertSteel use mEnt directly, so those need a view.
        /// </summary>
        StickEntity mEnt { get { return null == mView ? null : mView.mEnt; } }
        public StickShape Shape { get { return null == mEnt ? null : mEnt.Shape; } }
        /// <summary>
        /// 创建梁与箍筋躯干
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void CreateTrunk()
        {
            // Cleared first so that an early return leaves the figure with no trunk rather than a
            // stale one.
            mTrunk = null;
            // mJb is a value type (it is used as a Nullable), so this is a snapshot that all later
            // pieces read.
            JB_2ZJ_2JJ_BTE mJbCopy = mJb;
            // No shape, or a zero ZJ1, gives no trunk at all.
            if (null == Shape || mJbCopy.ZJ1.IsZero)
                return;
            mTrunk = new Trunk();
            // Set when one spacing covers the whole height below the beam, which skips the zoned
            // layout below.
            bool whole = false;
            // A whole-height layout is considered only when Seat is 0.
            if (mJb.Seat == 0)  //WUSEAT
            {
                // One spacing is used when JJ2 is 0, or when the densified lengths plus the beam
                // leave at most 100. Example with height 3000 and beam 500: T 1200 and B 1300 give
                // 3000 ≥ 2900, so it is whole; T 500 and B 600 give 1600, so it is zoned.
                if (mJbCopy.JJ2 == 0 || GetJiamiT() + GetJiamiB() + mBeamHeight >= mHeight - 100)
                {
                    // With no beam, a single BJM piece spans the full height.
                    if (mBeamHeight == 0)
                        mTrunk.Add(mHeight, mJbCopy.Bottom, Trunk.PieceType.BJM);
                    else
                    {
                        // The part below the beam takes the Bottom spec, and the beam takes mJb2
                        // when it is set.
                        mTrunk.Add(mHeight - mBeamHeight, mJbCopy.Bottom, Trunk.PieceType.BJM);
                        mTrunk.Add(mBeamHeight, mJb2 == null ? mJbCopy.Bottom : (JB_2ZJ_JJ)mJb2, Trunk.PieceType.HX);
                    }
                    whole = true;
                }
            }
            if (!whole)
            {
                // GetJiamiB and GetJiamiT give the user override if one is flagged, else the
                // entity defaults.
                int JiamiB = GetJiamiB();
                int JiamiT = GetJiamiT();
                // Example: height 3000, beam 500, B 600 and T 500 leave a middle of 1400.
                int Mian = mHeight - mBeamHeight - JiamiB - JiamiT;
                int BeamHeight = mBeamHeight;
                // A middle of 100 or less is folded into the top zone. Example: height 3000, beam
                // 500, B 1300, T 1150 give a middle of 50, so T becomes 1200 and the middle 0.
                if (Mian <= 100)
                {
                    JiamiT = mHeight - mBeamHeight - JiamiB;
                    Mian = 0;
                }
                // Pieces are added from the bottom up: bottom densified, middle, top densified,
                // beam.
                mTrunk.Add(JiamiB, mJbCopy.Bottom, Trunk.PieceType.BJM);
                mTrunk.Add(Mian, mJbCopy.Middle, Trunk.PieceType.M);
                mTrunk.Add(JiamiT, mJbCopy.Top, Trunk.PieceType.TJM);
                mTrunk.Add(BeamHeight, mJb2 == null ? mJbCopy.Top : (JB_2ZJ_JJ)mJb2, Trunk.PieceType.HX);
            }
            //描梁上的搭界钢筋箍
            if (mTrunk.Count > 0 && PillarForm.FloorGridView.fDaJieJiaGu)
            {
                // Smallest ZJ among the view steels; the int.MaxValue sentinel becomes 0 when
                // there are none.
                int zj = int.MaxValue;
                for (int i = 0; i < mViewSteels.Length; ++i)
                {
                    if (mViewSteels[i].JB.ZJ < zj)
                        zj = (int)mViewSteels[i].JB.ZJ;
                }
                if (int.MaxValue == zj)
                    zj = 0;
                // Trunk.Jiami is set through the type, so every trunk shares it. It comes from
                // evaluating the FloorGridView spacing expression with N and c both bound to zj,
                // and a result of 0 falls back to 50.
                Trunk.Jiami = (int)Exp.Eval(PillarForm.FloorGridView.mJiaGuJianJu, false, "N", zj, false, "c", zj);
                if (0 == Trunk.Jiami)
                    Trunk.Jiami = 50;
                List<Pair<int, int>> ls = new List < Pair<int, int>>();
                for (int i = 0; i < mViewSteels.Length; ++i)
                {
                    // Only steels with JieType 3 add a range, running from Y minus JieLength up to
                    // Y; empty or inverted ranges are skipped.
                    if (3 == mViewSteels[i].JieType)
                    {
                        int Y2 = mViewSteels[i].Y;
                        int Y1 = Y2 - mViewSteels[i].JieLength;
                        if (Y2 > Y1)
                            ls.Add(new Pair<int, int>(Y1, Y2));
                    }
                }
                // The list from Trunk.Merge replaces the collected ranges before each one is
                // impressed as a start and a length.
                ls = Trunk.Merge(ls);
                for (int i = 0; i < ls.Count; ++i)
                {
                    mTrunk.Impress(ls[i].First, ls[i].Second - ls[i].First);
                }
            }

            // Runs after all pieces and impressions are in, because Draw2 reads GetPositions from
            // the computed trunk.
            mTrunk.Compute();
        }
        /// <summary>
        /// Clone relies on this public parameterless constructor through Activator.CreateInstance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] public

        ViewGuJin()
        {
        } /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="x">中轴线坐标</param>
        /// <param name="view">右视图</param>
        /// <param name="steels">原始柱内对象的索引列表</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] internal
 ViewGuJin(int x, RightView view, IList<ViewSteelBase> steels)
        {
            X = x;
            mView = view;
            // mGuJinDis packs the top distance in its high 16 bits and the bottom distance in its
            // low 16. Example: 0x01F40064 gives top 500 and bottom 100.
            mTopDis = (int)(mEnt.mGuJinDis >> 16);
            mBotDis = (int)(mEnt.mGuJinDis) & 0xffff;
            mBeamHeight = (ushort)mEnt.BeamHeight;
            mHeight = mEnt.Height;
            this.mJb = mEnt.Shape.mJB;
            mBotLevel = 0;
            this.mJb2 = mEnt.Shape.mJB2;
            // TopJiaMi and BotJiaMi are the entity's default densified lengths. JiamiT and JiamiB
            // are the flagged overrides that GetJiamiT and GetJiamiB check first.
            TopJiaMi = (mEnt.GetTopJiaMi(false));
            BotJiaMi = (mEnt.GetBotJiaMi(false));
            this.JiamiT = (mEnt.mJiamiT);
            this.JiamiB = (mEnt.mJiamiB);
            // CreateTrunk comes last because it reads every field set above, including these
            // steels.
            mViewSteels = steels.ToArray();
            CreateTrunk();
        }
        /// <summary>
        /// 设置并保存数据到内部墙体对象
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SaveToVertSteel()
        {
            // The reverse of the constructor's unpacking. Height is not written here because its
            // setter already writes through to the entity.
            mEnt.mGuJinDis = (uint)((TopDis << 16) + mBotDis);
            mEnt.BeamHeight = (mBeamHeight);
            mEnt.Shape.mGuJinText = (mJb.ToString());
            mEnt.Shape.mJB = (mJb);
            mEnt.Shape.mJB2 = (mJb2);
            mEnt.mJiamiT = (JiamiT);
            mEnt.mJiamiB = (JiamiB);
        }
        /// <summary>
        /// 记住本次创建以备反悔
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddRecord()
        {
            // Only mTopDis, mBotDis and mBeamHeight go into this undo step.
            RecordStep re = new RecordStep();
            re.Add(this, "mTopDis");
            re.Add(this, "mBotDis");
            re.Add(this, "mBeamHeight");
            mView.AddRecord(re);
        }
        /// <summary>
        /// 上表距离
        /// </summary>
        public int TopDis { get { return mTopDis; } set { if (value < 0) value = -value; mTopDis = value; } }
        /// <summary>
        /// 下表距离
        /// </summary>
        public int BotDis { get { return mBotDis; } set { if (value < 0) value = -value; mBotDis = value; } }

        /// <summary>
        /// 得到下水平面
        /// </summary>
        public int BotLevel { get { return mBotLevel; } }
        /// <summary>
        /// 得到/设置箍筋高度
        /// </summary>
        public int Height { get { return mHeight; } set { mHeight = value; mEnt.Height = (mHeight); } }
        /// <summary>
        /// 获取箍筋规格
        /// </summary>
        public JB_2ZJ_2JJ_BTE JB { get { return mJb; } set { mJb = value; } }
        /// <summary>
        /// 获取箍筋规格
        /// </summary>
        public JB_ZJ_JJ? JB2 { get { return mJb2; } }
        /// <summary>
        /// 得到梁高度
        /// </summary>
        public ushort BeamHeight { get { return mBeamHeight; } set { mBeamHeight = value; } }
        /// <summary>
        /// Default densified lengths copied from the entity; used only when the matching override
        /// flag is clear.
        /// </summary>
        int mTopJiaMi;
        int mBotJiaMi;
        /// <summary>
        /// 得到/设置箍筋加密
        /// </summary>
        internal int BotJiaMi
        {
            get
            {
                return mBotJiaMi;
            }
            private set
            {
                mBotJiaMi = value;
            }
        }
        internal int TopJiaMi
        {
            get
            {
                return mTopJiaMi;
            }
            private set
            {
                mTopJiaMi = value;
            }
        }

        /// <summary>
        /// Bit 15 (0x8000) marks a value the user entered, and the low 15 bits hold the length.
        /// Example: 0x8000|600 makes GetJiamiB return 600, and 0 falls back to BotJiaMi.
        /// </summary>
        internal ushort JiamiT { get; private set; }
        internal ushort JiamiB { get; private set; }
        /// <summary>
        /// 获得底部加密弧
        /// </summary>
        /// <returns></returns>
        internal int GetJiamiB()
        {
            // An override of 0x8000 alone gives an explicit length of 0, which is not the same as
            // having no override.
            if ((JiamiB >> 15) > 0)
                return JiamiB & 0x7fff;
            return BotJiaMi;
        }
        internal int GetJiamiT()
        {
            if ((JiamiT >> 15) > 0)
                return JiamiT & 0x7fff;
            return TopJiaMi;
        }
        internal List<double[]> ZsDa
        {
            get { return mZsDa; }
        }
          internal List<double[]> ZsNoDa
        {
            get { return mZsNoDa; }
        }
        /// <summary>
        /// BotLevel is only ever set to 0 here or copied by Clone, so TopY equals Height.
        /// </summary>
        int TopY { get { return BotLevel + Height; } }
        /// <summary>
        /// Built fresh on each read, so Draw can change TextColor without affecting later uses.
        /// </summary>
        DimensionStyle ViewTextStyle
        {
            get
            {
                DimensionStyle viewTextStyle = new DimensionStyle(); //设计视图中的文本样式
                viewTextStyle.TextHeight = 100f;
                viewTextStyle.ArrowSize = 40f;
                viewTextStyle.ArrowType = ArrowType.FilledArrow; 
                viewTextStyle.DimensionLineColor = Color.Purple;
                viewTextStyle.ExtensionLineColor = Color.Purple;
                viewTextStyle.TextColor = Color.Purple;
                viewTextStyle.StartOff = 50f; viewTextStyle.BorderLen = 50f;
                return viewTextStyle;
            }
        }
   
        /// <summary>
        /// 描画箍筋躯干
        /// </summary>
        /// <param name="g"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Draw2(Monitor g)
        {
            // Each trunk position becomes a 300-wide horizontal line at X±150, coloured by piece
            // type.
            if (mTrunk == null || mTrunk.Count == 0) return;
            g.SetColor(Color.Pink);
            for (int I = 0; I < mTrunk.Count; ++I)
            {
                int[] da = mTrunk.GetPositions(I);
                if (da == null) continue;
                if (mTrunk.GetType(I) == Trunk.PieceType.BJM)
                    g.SetColor(Color.Magenta);
                else if (mTrunk.GetType(I) == Trunk.PieceType.M)
                    g.SetColor(Color.White);
                else if (mTrunk.GetType(I) == Trunk.PieceType.TJM)
                    g.SetColor(Color.Magenta);
                else if (mTrunk.GetType(I) == Trunk.PieceType.HX)
                    g.SetColor(Color.Teal);
                else 
                    g.SetColor(Color.Yellow);
    
                for (int J = 0; J < da.Length; ++J)
                {
                    g.DrawLine(new Pointf(Convert.ToSingle(X - 150), Convert.ToSingle(da[J])), new Pointf(Convert.ToSingle(X + 150), Convert.ToSingle(da[J])));
                }
            }
        }
        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="g"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Draw(Monitor g)
        {
            // When both densified zones overflow the part below the beam, everything goes to the
            // bottom. Example: height 3000, beam 500, B 1500, T 1200 show 2500 and 0.
            int botjmv = GetJiamiB();
            int topjmv = GetJiamiT();
            if (botjmv + topjmv > Height - BeamHeight)
            {
                botjmv = Height - BeamHeight;
                topjmv = 0;
            }
            Pointf Bot0 = new Pointf(Convert.ToSingle(X - 150), 0); //底部箍筋边的底部点
            Pointf Bot = new Pointf(Convert.ToSingle(X - 150), Convert.ToSingle(botjmv)); //底部箍筋边区分加密,非加密区域
            Pointf Top = new Pointf(Convert.ToSingle(X - 150), Convert.ToSingle(Height));//顶部箍筋边的顶部点
            Pointf ToptZero = new Pointf(Convert.ToSingle(X - 150), Convert.ToSingle(Height - BeamHeight)); //梁下底边位置
            // Lower end of the top densified zone, measured down from the beam's underside.
            Pointf botTmpCopy = new Pointf(Convert.ToSingle(X - 150), ToptZero.Y - topjmv); //顶部箍筋边区分加密,非加密顶部加密区域
            DimensionStyle mViewTextStyle = ViewTextStyle;
            // SetEdit names the next drawn item; the names "T_G Beam" and "T_G Zhi" match branches
            // in ReceiveInput.
            g.SetEdit("T_G BOT");
            // White text marks a user-entered length, and purple marks an entity default.
            mViewTextStyle.TextColor = this.JiamiB >> 15 > 0 ? System.Drawing.Color.White : System.Drawing.Color.Purple;
            Monitor.DimRotated(g, mViewTextStyle, Vectorf.YAxis, Bot0, Bot, new Pointf(X - 350, Bot.Y),botjmv.ToString());

            g.SetEdit("T_G Top"); mViewTextStyle.TextColor = this.JiamiT >> 15 > 0 ? System.Drawing.Color.White : System.Drawing.Color.Purple;
            Monitor.DimRotated(g, mViewTextStyle, Vectorf.YAxis, botTmpCopy, ToptZero, new Pointf(X - 350, ToptZero.Y), topjmv.ToString());//顶部箍筋加密区域标注
            mViewTextStyle.TextColor = System.Drawing.Color.Purple;
            g.SetEdit("T_G Beam"); 
            Monitor.DimRotated(g, mViewTextStyle, Vectorf.YAxis, ToptZero,
                  Top, new Pointf(X - 350,  Top.Y)
                  , BeamHeight.ToString());
            
            // Dimensions the middle zone with no text.
            Monitor.DimRotated(g, mViewTextStyle, Vectorf.YAxis, Bot, //底部箍筋加密区域标注
                   botTmpCopy, new Pointf(X - 350, botTmpCopy.Y), null);
             int btm = BotLevel; //箍筋的底边
             // yc is the underside of the beam, and the frame below spans from there to TopY.
             int yc = (this.TopY - this.BeamHeight); //箍筋顶边,梁顶部位置
            
            //绘画框线
            Pointf[] plmf = new Pointf[]{
                        new Pointf(Convert.ToSingle(X - 100), Convert.ToSingle(this.TopY )),
                        new Pointf(Convert.ToSingle(X - 100), Convert.ToSingle(yc)),
                        new Pointf(Convert.ToSingle(X + 100), Convert.ToSingle(yc)),
                        new Pointf(Convert.ToSingle(X + 100), Convert.ToSingle(this.TopY ))
                };
            // 描画线框
            g.SetColor(System.Drawing.Color.FromArgb(0, 80, 80));
            // Closed outline of the beam zone, 200 wide.
            g.DrawPolyline(plmf, 1f, true); 
            // 描画顶线中线
            g.SetColor(Color.FromArgb(0, 40, 40));
            g.DrawPolyline(new Pointf[] {
                        new Pointf(Convert.ToSingle(X), Convert.ToSingle(this.TopY)),
                        new Pointf(Convert.ToSingle(X), Convert.ToSingle(yc))
                }, 200f, false);
            // 描画规格
            g.SetColor(System.Drawing.Color.FromArgb(0, 255, 255));
            // The beam spec text is drawn only when mJb2 exists, at mid-beam height.
            if (JB2 != null)
            {
                g.SetEdit("T_G_T");
                g.DrawText(JB2.Value.RepString,
                    new Pointf(Convert.ToDouble(X - 180), this.TopY - 0.5 * this.BeamHeight), 70, 4.712389f, 1, 0.7f);
            }

            g.SetEdit("T_G Zhi"); 
            // The main spec text sits at half the stirrup height.
            g.DrawText(JB.RepString,
                new Pointf(Convert.ToDouble(X - 180), this.TopY - 0.5 * this.Height), 70, 4.712389f, 1, 0.7f);
            // 描画箍筋骨架
            Pointf mBottomPt = new Pointf(X, btm);
            Pointf mTopPt = new Pointf(X, TopY);
            g.SetColor(Color.Gray);
            // Two grey verticals at X±150 mark the stirrup sides from BotLevel to TopY.
            g.DrawLine(mBottomPt - Vectorf.XAxis * 150, mTopPt - Vectorf.XAxis * 150);
            g.DrawLine(mBottomPt + Vectorf.XAxis * 150, mTopPt + Vectorf.XAxis * 150);
             //柱箍筋躯干
            Draw2(g);
             //描画标注
            double topval = (TopDis <= 10 ? 500 : TopDis); if (TopDis == 0) topval = 0;
            if (TopDis != 0)
            {
                Pointf mToday = new Pointf(X - 250, topval);
                Pointf fndloft = new Pointf(mToday.X + 50, 0);
                g.SetEdit("T_G Up");
                Monitor.DimRotated(g, ViewTextStyle,
                    Vectorf.YAxis, mToday, fndloft,
                    new Pointf(mToday.X - 100, fndloft.Y),
                    TopDis <= 10 ? (TopDis + "+") : "");
                g.SetColor(Color.LightSteelBlue);
                // A short vertical at X with two strokes toward X-25 forms the top marker.
                Pointf d1 = new Pointf((X), topval + 80), d2 = new Pointf((X), topval - 80);
                g.DrawLine(d1, d2);
                Pointf d3 = new Pointf(X - 25, topval + 105);
                g.DrawLine(d1, d3); d3 = new Pointf(d3.X, topval - 105);
                g.DrawLine(d2, d3);
            }
            g.SetColor(Color.Pink);
            // Same rule for the bottom with a threshold of 50, drawn below 0. Example: BotDis 30
            // is drawn at -500 labelled "30+".
            double botval = (BotDis <= 50 ? 500 : BotDis); if (BotDis == 0) botval = 0;
            if (BotDis != 0)
            {
                Pointf sover = new Pointf(X - 250, -botval),
                    manmeet = new Pointf(sover.X + 50, 0);
                g.SetEdit("T_G Dwn");
                Monitor.DimRotated(g, ViewTextStyle,
                    Vectorf.YAxis, sover, manmeet,
                    new Pointf(sover.X - 100, manmeet.Y),
                    BotDis <= 50 ? (BotDis + "+") : "");
            }
            // Symbols go every 500 from -100 downward, and the count is floor((botval-100)/500)+1.
            // Example: botval 1200 gives 3, at -100, -600 and -1100.
            double space90 = 500;
            int sl = 2;
            double bsl = botval - 100;
            sl = (int)(bsl / space90) + 1;
            double num1 = -100;
            // No bottom distance means no symbols.
            if (botval == 0d) sl = 0;
            for (int i = 0; i < sl; ++i)
            {
                Pointf mfrom = new Pointf(Convert.ToDouble(X - 150), num1);
                Pointf mto = new Pointf(Convert.ToDouble(X + 150), num1);
                g.DrawLine(mfrom, mto);
                // Each symbol is a line and its copy offset by (80,50), joined at the ends.
                Vectorf offset = new Vectorf(80, 50);
                Pointf mfromOffset = mfrom + offset;
                Pointf mtoOffset = mto + offset;
                g.DrawLine(mfromOffset, mtoOffset);
                g.DrawLine(mfrom, mfromOffset);
                g.DrawLine(mto, mtoOffset);
                num1 -= space90;
            }
            // An extra symbol is drawn at -bsl when the remaining gap is at least 300. Example:
            // botval 1500 gives bsl 1400, and 1400-1000=400, so one is added at -1400; botval 1200
            // leaves 100, so none.
            if (bsl > 0 && (bsl - (sl - 1) * 500) >= 300)
            {
                num1 = -bsl;
                Pointf mfrom1 = new Pointf(Convert.ToDouble(X - 150), num1);
                Pointf mto2 = new Pointf(Convert.ToDouble(X + 150), num1);
                g.DrawLine(mfrom1, mto2);
                Vectorf offset1 = new Vectorf(80, 50);
                Pointf mfromOffset1 = mfrom1 + offset1;
                Pointf mtoOffset2 = mto2 + offset1;
                g.DrawLine(mfromOffset1, mtoOffset2);
                g.DrawLine(mfrom1, mfromOffset1);
                g.DrawLine(mto2, mtoOffset2);
            }
        }
        /// <summary>
        /// 处理输入
        /// </summary>
        /// <param name="edit">编辑字段</param>
        /// <param name="value">具体输入字符串</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool ReceiveInput(string edit, string value)
        {
            // The undo step is recorded before validation, even when the input is then rejected.
            AddRecord();
            if (edit == "T_G Beam")
            {
                // The beam must stay under Height - T - B + 50. Example: height 3000, T 500, B 600
                // reject 1950 and accept 1949.
                int num = Math.Abs((int)(Text.Val(value)));
                if (num >= this.Height - this.GetJiamiT() - this.GetJiamiB() + 50)
                    return false;
                mBeamHeight = (ushort)num;
                CreateTrunk();
            }
            else if (edit == "T_G Zhi")
            {
                // The text is normalised by Grand.JB.Replace and then parsed. If parsing fails,
                // mJb is kept, but the trunk is still rebuilt.
                value = Grand.JB.Replace(value, true);
                JB_2ZJ_2JJ_BTE? mJob1 = JB_2ZJ_2JJ_BTE.Extract(ref value, false);
                if (mJob1 != null) mJb = mJob1.Value;
                CreateTrunk();
            }
            else if (edit == "TopDis")
            {
                // Distances do not change the trunk, so there is no rebuild here.
                TopDis = Math.Abs((int)(Text.Val(value)));
            }
            else if (edit == "BotDis")
            {
                BotDis = Math.Abs((int)(Text.Val(value)));
            }
            else if (edit == "T_Hen")
            {
                // Sets the beam-zone spec, parsed the same way as the main spec.
                value = Grand.JB.Replace(value, true);
                JB_ZJ_JJ? mJob = JB_ZJ_JJ.Extract(ref value, false);
                if (mJob != null) mJb2 = mJob.Value;
                CreateTrunk();
            }
            else if (edit == "G Bottom")
            {
                // Rejected if it leaves no room for the beam and the top zone.
                int num = Math.Abs((int)(Text.Val(value)));
                if (num > this.Height - this.BeamHeight - this.GetJiamiT())
                    return false;
                // Text that yields 0 but is not literally "0" clears the override so BotJiaMi
                // applies; anything else stores a flagged value.
                if (num == 0 && value.Trim() != "0")
                {
                    JiamiB = (0);
                }
                else
                {
                    JiamiB = (ushort)(0x8000 | num);
                }
                CreateTrunk();
            }
            else if (edit == "G Top")
            {
                // Same as the bottom, with the roles of top and bottom swapped.
                int num = Math.Abs((int)(Text.Val(value)));
                if (num > this.Height - this.BeamHeight - this.GetJiamiB())
                    return false;
                if (num == 0 && value.Trim() != "0")
                {
                    JiamiT = (0);
                }
                else
                {
                    JiamiT = (ushort)(0x8000 | num);
                }
                CreateTrunk();
            }
            return true;
        }
        /// <summary>
        /// 获取抓点
        /// </summary>
        /// <param name="gs"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void GetGrips(List<Grip> gs)
        {
            // The grip tag in Data is 0 for top, 1 for bottom (shown only above 50) and 2 for the
            // origin, which appears while either distance is zero.
            if (TopDis != 0)
                gs.Add(new GuGrip(new Pointf(Convert.ToSingle(X), Convert.ToSingle(TopDis)), 0));
            if (BotDis > 50)
                gs.Add(new GuGrip(new Pointf(Convert.ToSingle(X), -BotDis), 1));
            if (TopDis == 0 || BotDis == 0)
                gs.Add(new GuGrip(new Pointf(Convert.ToSingle(X), 0), 2));
        }
        /// <summary>
        /// 抓点修改
        /// </summary>
        /// <param name="gp">抓点对象</param>
        /// <param name="v">偏移量</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            // An undo step is recorded only when gp.IsEnd is true.
            if (gp.IsEnd)
                AddRecord();
            // Only the vertical part of the drag is used.
            int y = (int)(v * Vectorf.YAxis);
            GuGrip jip = (GuGrip)gp;
            int lte = (int)gp.Data;
            if (lte == 0)
            {
                // A drag that would make the distance negative is ignored.
                int num = TopDis + y;
                if (num < 0) return;
                TopDis = num; 
            }
            else if (lte == 1)
            {
                // The bottom grip sits at -BotDis, so dragging up shrinks it, and results under
                // 100 snap to 0. Example: BotDis 300 dragged up 250 gives 50, which becomes 0.
                int num = BotDis - y;
                if (num < 0) return;
                if (num < 100)
                {
                    BotDis = 0;
                }
                else
                {
                    BotDis = num;
                }
            }
            else if (lte == 2)
            {
                // The origin grip only creates a distance that is still zero: upward sets TopDis
                // and downward sets BotDis.
                if (TopDis != 0 && y > 0 || BotDis != 0 && y < 0) return;
                if (y > 0)
                {
                    TopDis = y;
                }
                else
                {
                    y = -y;
                    if (y < 100)
                    {
                        BotDis = 0;
                    }
                    else
                    {
                        BotDis = y;
                    }
                }
            }
        }
        /// <summary>
        /// 克隆自身
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Figure Clone()
        {
            // Using the runtime type lets a subclass clone to its own type. mView, mViewSteels and
            // mTrunk are not copied.
            Type stp = this.GetType();
            ViewGuJin rtrun = (ViewGuJin)Activator.CreateInstance(stp);
            rtrun.X = this.X;
            rtrun.mBotLevel = this.BotLevel;
            rtrun.mJb = this.JB;
            rtrun.mJb2 = this.JB2;
            rtrun.mBeamHeight = this.BeamHeight;
            rtrun.mHeight = this.Height;
            rtrun.TopJiaMi = this.TopJiaMi;
            rtrun.BotJiaMi = this.BotJiaMi;
            rtrun.JiamiT = this.JiamiT;
            rtrun.JiamiB = this.JiamiB;
            rtrun.mTopDis = this.TopDis;
            rtrun.mBotDis = this.BotDis;
            // The lists are shared, not duplicated.
            rtrun.mZsDa = this.mZsDa;
            rtrun.mZsNoDa = this.mZsNoDa;
            return rtrun;
        }
        /// <summary>
        /// 设计抓点
        /// </summary>
        class GuGrip : Grip
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="pt"></param>
            /// <param name="data"></param>
            internal GuGrip(Pointf pt, object data)
                : base(pt, data, false)
            {
            }
            /// <summary>
            /// 接收输入
            /// </summary>
            /// <param name="txt"></param>
            /// <param name="pt"></param>
            /// <returns></returns>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected override bool InPutString(string txt, Pointf pt)
            {
                // Typed values go through the TopDis and BotDis setters, which store absolute
                // values. There is no 100 snap and no undo record here.
                ViewGuJin th = (ViewGuJin)Entity;
                int tag = (int)Data;
                int num = (int)Text.Val(txt);
                if (tag == 0)
                {
                    th.TopDis = num;
                }
                else if (tag == 1)
                {
                    th.BotDis = num;
                }
                else if (tag == 2)
                {
                    // For the origin grip, the sign of the picked point decides whether the top or
                    // the bottom distance is set.
                    if (pt.Y >= 0)
                    {
                        th.TopDis = num;
                    }
                    else
                    {
                        th.BotDis = num;
                    }
                }
                return true;
            }
        }
    }
}
