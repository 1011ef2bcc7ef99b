using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grand;
using Snow;
using Forming;
using Snowe;

namespace PillarProject
{
    // 构件接头
    internal class ViewSteelBase : Figure, IJoinSteel
    {
        /// <summary>
        /// Owning view, used for undo records (AddRecord), list refresh (SetWanGouLen) and, in
        /// BotHeight/TopHeight/DrawSteel/SetFeng, the neighbouring entities' heights; when it is
        /// null, BotHeight and TopHeight fall back to stored values.
        /// </summary>
        internal RightView mView;
        /// <summary>
        /// Source vertical bar: the constructor reads its values and SaveToVertSteel writes the
        /// edited values back. Several setters cascade to neighbours only while this is non-null.
        /// </summary>
        internal VertSteel mVertSteel;
        internal EditBotSteel mBotSteel;

        internal int mX;            // X坐标
        internal int mY;            // Y坐标
        protected int mJieType;     // 接头类型
        protected int mJieLength;   // 接头长度
        /// <summary>
        /// Top end of the bar in the same frame as mY; Length is mY2 - mY after rounding.
        /// </summary>
        internal int mY2;           // 长度

        protected int mChaLen;      // 插入长度
        protected int mTopGou;      // 上弯勾长度
        protected int mBotGou;      // 下弯勾长度
        protected bool mIsGao;      // 是否高出牛腿
        protected bool mIsJiao;     // 是否饺接

        protected JB_ZJ mJb;        // 箍筋限制
        protected JB_ZJ mOrignJb;   // 配筋信息
        protected JB_ZJ mChaJb;     // 插筋信息

        protected bool fAutoZj;

        #region property

        /// <summary>
        /// Read straight from the vertical bar; the constructor uses the same flag to pick JB2 over
        /// JB as the working reinforcement.
        /// </summary>
        internal bool SmallToLarge
        {
            get { return mVertSteel.SmallToLarge; }
        }

        /// <summary>
        /// Aligns the lower bar's top end with this bar's bottom: its mY2 becomes Y plus the lower
        /// entity's height. For example Y = 500 and a lower entity 3000 high give 3500. It writes
        /// the field directly, so the lower bar's Y2 setter doesn't cascade again. Reading Y here
        /// can clamp mY to mY2 first.
        /// </summary>
        protected virtual void ChangeDown()
        {
            // 改变下柱钢筋
            var steelDn = GetDnSteel();
            if (steelDn != null)
            {
                // set position
                int dis = Y + steelDn.GetEnt().Height;
                if (steelDn.Y2 != dis)
                    steelDn.mY2 = dis;
            }
        }

        /// <summary>
        /// Mirror of ChangeDown: the upper bar's mY becomes Y2 minus this entity's height. For
        /// example Y2 = 3400 with height 3000 gives 400. It is written to the field, so no further
        /// cascade runs.
        /// </summary>
        protected virtual void ChangeTop()
        {
            // 改变上柱钢筋
            var steelUp = GetUpSteel();
            if (steelUp != null)
            {
                // set position
                int dis = Y2 - GetEnt().Height;
                if (steelUp.Y != dis)
                    steelUp.mY = dis;
            }
        }

        /// <summary>
        /// Fallbacks for BotHeight and TopHeight when mView is null; only Clone fills them.
        /// </summary>
        int mBotHeigh, mTopHeight;
        /// <summary>
        /// 1 acts as "no marker": DrawSteel draws a short level mark only when these differ from 1.
        /// </summary>
        internal int mDiXingDis = 1;
        internal int mRoofDis = 1;

        public Point2d Point
        {
            get { return mVertSteel.Point; }
        }

        /// <summary>
        /// Links this bar to the bar below it, depending on this bar's concrete type. The linked
        /// bar's TopGou is cleared first, since a joined end carries no hook. A mid bar needs a
        /// ViewSteelBot and a top bar needs a ViewSteelMid, or the casts throw
        /// InvalidCastException. A bottom bar returns before the hook vector is touched.
        /// </summary>
        public void SetDownSteel(IJoinSteel steel, bool ChangeDnSteel)
        {
            ViewSteelBase viewSteel = null;
            if (steel != null)
            {
                viewSteel = (ViewSteelBase)steel;
                viewSteel.TopGou = 0;
            }

            if (this is ViewSteelBot) return;
            else if (this is ViewSteelMid)
            {
                if (steel == null)
                    ((ViewSteelMid)this).DnSteel = null;
                else
                {
                    ((ViewSteelMid)this).DnSteel = (ViewSteelBot)viewSteel;
                    ((ViewSteelBot)viewSteel).Y2 = ((ViewSteelMid)this).Y + ((ViewSteelBot)viewSteel).GetEnt().Height;
                }
            }
            else if (this is ViewSteelTop)
            {
                if (steel == null)
                    ((ViewSteelTop)this).DnSteel = null;
                else
                {
                    ((ViewSteelMid)viewSteel).UpSteel = (ViewSteelTop)this;
                    viewSteel.Y2 = Y + viewSteel.GetEnt().Height;
                    this.BotGou = 0;
                }
            }

            // With no lower bar the bottom hook direction is reset to a default vector. Otherwise
            // it points from this bar's point to the lower bar's point.
            if (steel == null)
            {
                mBotSteel.mV = new Vectorf();
                return;
            }
            Vector2d dis = viewSteel.Point - this.Point;
            Vectorf dirDown = new Vectorf(dis.X, dis.Y);
            mBotSteel.mV = dirDown;
        }

        #endregion

        #region record

        /// <summary>
        /// Adds the same property snapshot as AddRecord to a step the caller owns, without
        /// submitting it. Neighbours are included because the Y and Y2 setters move them. The upper
        /// bar's BotGou and the lower bar's TopGou are recorded, these being the hooks on the
        /// shared ends.
        /// </summary>
        internal void AddToRecord(RecordStep step)
        {
            step.Add(this, "X");
            step.Add(this, "Y");
            step.Add(this, "Y2");
            step.Add(this, "Length");
            step.Add(this, "ChaLen");
            step.Add(this, "JieType");
            step.Add(this, "JieLength");
            step.Add(this, "TopGou");

            var upSteel = GetUpSteel();
            if (upSteel != null)
            {
                step.Add(upSteel, "X");
                step.Add(upSteel, "Y");
                step.Add(upSteel, "Y2");
                step.Add(upSteel, "Length");
                step.Add(upSteel, "ChaLen");
                step.Add(upSteel, "JieType");
                step.Add(upSteel, "JieLength");
                step.Add(upSteel, "BotGou");
            }
            var dnSteel = GetDnSteel();
            if (dnSteel != null)
            {
                step.Add(dnSteel, "X");
                step.Add(dnSteel, "Y");
                step.Add(dnSteel, "Y2");
                step.Add(dnSteel, "Length");
                step.Add(dnSteel, "ChaLen");
                step.Add(dnSteel, "JieType");
                step.Add(dnSteel, "JieLength");
                step.Add(dnSteel, "TopGou");
            }
        }

        /// <summary>
        /// Builds and submits an undo step of this bar and its neighbours. ReceiveInput calls it
        /// before applying an edit, so the recorded values are the ones from before the change.
        /// </summary>
        protected virtual void AddRecord()
        {
            RecordStep step = new RecordStep();
            step.Add(this, "X");
            step.Add(this, "Y");
            step.Add(this, "Y2");
            step.Add(this, "Length");
            step.Add(this, "ChaLen");
            step.Add(this, "JieType");
            step.Add(this, "JieLength");
            step.Add(this, "TopGou");

            var upSteel = GetUpSteel();
            if (upSteel != null)
            {
                step.Add(upSteel, "X");
                step.Add(upSteel, "Y");
                step.Add(upSteel, "Y2");
                step.Add(upSteel, "Length");
                step.Add(upSteel, "ChaLen");
                step.Add(upSteel, "JieType");
                step.Add(upSteel, "JieLength");
                step.Add(upSteel, "BotGou");
            }
            var dnSteel = GetDnSteel();
            if (dnSteel != null)
            {
                step.Add(dnSteel, "X");
                step.Add(dnSteel, "Y");
                step.Add(dnSteel, "Y2");
                step.Add(dnSteel, "Length");
                step.Add(dnSteel, "ChaLen");
                step.Add(dnSteel, "JieType");
                step.Add(dnSteel, "JieLength");
                step.Add(dnSteel, "TopGou");
            }

            mView.AddRecord(step);
        }

        #endregion

        #region set value

        /// <summary>
        /// Writes the edited state back to the vertical bar. DisTop is measured down from the
        /// entity top: mY2 = 3400 in an entity 3000 high gives 400. Hooks are packed by
        /// SetSteelGou. JieType may be computed here when it is still 0.
        /// </summary>
        internal void SaveToVertSteel()
        {
            mVertSteel.DisTop = mY2 - GetEnt().Height;
            mVertSteel.DisBot = mY;
            mVertSteel.SetChaLen(Floor(), mChaLen);

            SetSteelGou(mTopGou, true);
            SetSteelGou(mBotGou, false);

            mVertSteel.IsGao = mIsGao;
            mVertSteel.IsJao = mIsJiao;
            mVertSteel.SetJieType(JieType);
            mVertSteel.SetJieLength(JieLength);
        }

        public int X
        {
            get { return mX; }
            set { mX = value; }
        }

        /// <summary>
        /// Setting the top end also moves the upper bar's bottom end to Y2 minus this entity's
        /// height. Nothing cascades while mVertSteel is null.
        /// </summary>
        public int Y2
        {
            get { return mY2; }
            set
            {
                mY2 = value;
                if (mVertSteel != null)
                {
                    var steelTop = GetUpSteel();
                    if (steelTop != null)
                        // set position
                        steelTop.mY = Y2 - GetEnt().Height;
                }
            }
        }

        public int Y
        {
            // Reading Y enforces mY <= mY2 and takes the overshoot off the insert length. For
            // example mY = 3600, mY2 = 3400 and mChaLen = 1000 become mY = 3400 and mChaLen = 800.
            get
            {
                if (mY > mY2)
                {
                    mChaLen -= mY - mY2;
                    mY = mY2;
                }
                return mY;
            }
            // Moving the bottom end drags the lower bar by the same delta: if that bar has zero
            // length, both of its ends move together; otherwise only its top end moves. A positive
            // insert length grows by the delta too, so the insert's lower end stays in place. For
            // example, going from 500 to 700 with ChaLen 300 gives ChaLen 500.
            set
            {
                int prevY = mY;
                mY = value;
                if (mVertSteel != null)
                {
                    // set pre position
                    var steelDn = GetDnSteel();
                    if (steelDn != null)
                    {
                        int dis = mY - prevY;
                        if (steelDn.Length == 0)
                        {
                            steelDn.mY += dis;
                            steelDn.mY2 = steelDn.mY;
                        }
                        else
                            steelDn.mY2 += dis;
                    }
                    // set insert length
                    if (this.ChaLen > 0)
                        this.ChaLen += mY - prevY;
                }
            }
        }

        public int ChaLen
        { 
            // Whenever a lower bar exists, reading ChaLen zeroes the stored insert length for
            // good, because a joined bar has no insert.
            get 
            {
                var dnSteel = GetDnSteel();
                if (dnSteel != null)
                    mChaLen = 0;
                return mChaLen;
            }
            // Negative input is clamped to 0.
            set { mChaLen = (value < 0) ? 0 : value; }
        }

        public virtual int JieType
        {
            // A stored type of 0 means automatic. The type is then looked up at the absolute level
            // GetBotLevel() + mY using the smallest diameter among mJb, the lower bar's JB and,
            // when mChaLen is non-zero, mChaJb. The looked-up value isn't stored, so mJieType
            // stays 0.
            get
            {
                if (mJieType == 0)
                {
                    int lev = GetBotLevel() + mY;
                    var steelDn = GetDnSteel();
                    int zj = (int)mJb.ZJ;
                    JB_ZJ jb = mJb;
                    if (steelDn != null && steelDn.JB.ZJ < zj)
                    {
                        jb = steelDn.JB;
                    }
                    if (mChaLen != 0 && mChaJb.ZJ < (int)jb.ZJ)
                    {
                        jb = mChaJb;
                    }
                    var jietou = SearchJieTou.FindJieTou(lev, jb);
                    return (int)jietou.Type;
                }
                return mJieType;
            }
            set { mJieType = value; }
        }

        public virtual int JieLength
        {
            // A zero-length bar reports no joint length, whatever is stored.
            get
            {
                if (Length == 0)
                    return 0;
                return mJieLength;
            }
            set { mJieLength = value; }
        }

        public virtual int Length
        {
            // The raw span is rounded with the grid's length step mChangDuRound. The setter moves
            // only the top end and doesn't round.
            get
            {
                int len = mY2 - mY;
                return PillarOper.Rounding.Round(len, PillarForm.FloorGridView.mChangDuRound);
            }
            set
            {
                mY2 = mY + value;
            }
        }

        /// <summary>
        /// Packs a hook length into a ushort: the top two bits hold a flag and the low 14 bits the
        /// magnitude. Zero stores the fixed value 0xc000. A negative length gets flag 2 and a
        /// positive length flag 1, so -300 gives (2 &lt;&lt; 14) + 300 = 33068 and 150 gives 16384
        /// + 150 = 16534. Only the low 14 bits of the magnitude survive (0 to 16383).
        /// </summary>
        void SetSteelGou(int dLen, bool fUp)
        {
            ushort ush;
            if (dLen == 0)
            {
                ush = 0xc000;
            }
            else
            {
                int iWG = (fUp) ? mVertSteel.TopGou : mVertSteel.BotGou;
                iWG = (iWG >> 14);
                int iW = (iWG & 0x2) == 0x2 ? 0x2 : 0x1;        // 标志位
                if (iWG == 3)
                {
                    // 特殊情况，不变
                    iW = 1;
                }
                bool isPositive = dLen < 0? true : false;
                if (isPositive)
                {
                    dLen = -dLen;
                    iW = 2;
                }
                else iW = 1;
                ush = (ushort)((iW << 14) + (dLen & 0x3fff));
            }
            if (fUp)
                mVertSteel.TopGou = ush;
            else
                mVertSteel.BotGou = ush;
        }

        /// <summary>
        /// Signed hook length. The value 1 (or -1) is the "按标准" marker that DrawSteel shows as text
        /// and ReceiveInput sets.
        /// </summary>
        public int TopGou
        {
            get
            {
                return mTopGou;
            }
            set
            {
                mTopGou = value;
            }
        }

        public int BotGou
        {
            get { return mBotGou; }
            set
            {
                mBotGou = value;
            }
        }

        public bool IsGao
        {
            get { return mIsGao; }
            set { mIsGao = value; }
        }

        public bool IsJiao
        {
            get { return mIsJiao; }
            set { mIsJiao = value; }
        }

        /// <summary>
        /// Caps the bar under the cover: the top end is the entity height minus baohuceng, so 3000
        /// and 25 give 2975. It is written to the field, so the upper bar isn't moved. The hook
        /// length comes from evaluating sWanGou with h bound to the diameter, e to GetMaoGuLength
        /// and f to GetLaLength.
        /// </summary>
        internal void SetFengDing(int baohuceng, string sWanGou, bool fFeiJiaoZhiMao)
        {
            var floor = Floor();
            var ent = GetEnt();
            int len = (int)Exp.Eval(sWanGou, false, "h", JB.ZJ, "e", floor.GetMaoGuLength(JB), "f", floor.GetLaLength(JB));
            mY2 = ent.Height - baohuceng;

            int lenZhi;
            // For a non-hinged bar with the flag set, a beam deeper than the straight-anchor
            // length gets the standard marker 1; otherwise the evaluated hook length is used.
            if (fFeiJiaoZhiMao && IsJiao == false)
            {
                lenZhi = floor.GetZhiMaoLength(this.JB);
                if (mView.mEnt.BeamHeight > lenZhi)
                {
                    this.TopGou = 1;
                }
                else this.TopGou = len;
            }
            else
                this.TopGou = len;

            ViewSteelBase steelUp;
            steelUp = GetUpSteel();
            // The upper bar is detached and given an insert of its own straight-anchor length plus
            // its Y, so its insert reaches down by the anchorage below its base.
            if (steelUp != null)
            {
                steelUp.SetDnSteel(null);
                steelUp.ChaLen = steelUp.Floor().GetZhiMaoLength(steelUp.OrignJB) + steelUp.Y;
            }
        }

        /// <summary>
        /// Chooses where the capped bar ends, using dis = straight-anchor length minus beam height.
        /// For example 600 and 500 give dis = 100, so the bar runs 100 above the entity height.
        /// With 400 and 500, dis is not positive and becomes -baohu, so the bar stops at the cover
        /// below the top.
        /// </summary>
        internal void SetFeng(bool fZhi, int baohu, string sWanGou, bool fFeiJiaoZhiMao)
        {
            var ent = GetEnt();
            PillarFloor floor = ent.Floor;
            floor.GetMaoGuLength(mOrignJb);
            int lenZhi = floor.GetZhiMaoLength(mOrignJb);

            int dis = lenZhi - ent.BeamHeight;
            if (dis <= 0) dis = -baohu;

            this.mY2 = ent.Height + dis;
            int len;
            // A straight finish and a non-hinged bar with the flag set both end with the standard
            // marker 1 and keep the mY2 set above.
            if (fZhi)
            {
                if (dis > 0) TopGou = 1;
                else
                {
                    Exp.Eval(sWanGou, false, "h", mOrignJb.ZJ, "e", floor.GetMaoGuLength(mOrignJb), "f", floor.GetLaLength(mOrignJb));
                    TopGou = 1;
                }
            }
            else if (fFeiJiaoZhiMao && IsJiao == false)
            {
                TopGou = 1;
            }
            else
            {
                // Any other case stops under the cover and takes the evaluated hook length.
                this.mY2 = ent.Height - baohu;
                len = (int)Exp.Eval(sWanGou, false, "h", mOrignJb.ZJ, "e", floor.GetMaoGuLength(mOrignJb), "f", floor.GetLaLength(mOrignJb));
                TopGou = len;
            }
            // The upper bar is detached and gets an insert of its straight-anchor length plus its
            // Y, as in SetFengDing.
            var steelUp = GetUpSteel();
            if (steelUp != null)
            {
                steelUp.SetDnSteel(null);
                steelUp.ChaLen = Floor().GetZhiMaoLength(steelUp.OrignJB) + steelUp.Y;
            }
        }

        /// <summary>
        /// Recomputes the joint type and length. The diameter starts as JB, may drop to a smaller
        /// lower bar, and then to mChaJb when there is no lower bar, an insert exists and mChaJb is
        /// smaller. The final check caps it at mChaJb in every case. On the first call the type
        /// comes from the vertical bar's joint; later calls keep the current mJieType.
        /// </summary>
        internal void FindJie(bool initional = false)
        {
            if (mVertSteel == null)
                return;

            // 搜索配筋接头信息
            int lev = GetBotLevel() + mY;
            var steelDn = GetDnSteel();
            JB_ZJ jb = JB;
            if (steelDn != null && steelDn.JB.ZJ < (int)JB.ZJ)
            {
                jb = steelDn.JB;
            }
            if ((steelDn == null) && ChaLen > 0 && mChaJb.ZJ < (int)jb.ZJ)
            {
                jb = mChaJb;
            }
            if (jb.ZJ > (int)mChaJb.ZJ)
            {
                jb = mChaJb;
            }
            int[] res = PillarForm.FloorGridView.GetJieTouData(lev, jb, mVertSteel.DisBot, mVertSteel.ChaLen, mVertSteel.BotGou, mVertSteel.TopGou);
            // 计算接头
            int type = mVertSteel.mJieTou.mType;
            if (initional == false)
                type = mJieType;
            // Automatic type: the length is taken from element 4 of the grid's joint data, which
            // is used only in this branch.
            if (type == 0)
            {
                mJieType = 0;
                mJieLength = res[4];
            }
            else
            {
                // For a fixed type the diameter is chosen again. Type 3 uses the smaller of JB and
                // either the lower bar's JB or, with no lower bar, the original reinforcement. The
                // joint length comes from that diameter's anchorage length.
                jb = JB;
                if (type == 3 && steelDn != null && steelDn.JB.ZJ < (int)jb.ZJ)
                {
                    jb = steelDn.JB;
                }
                if (type == 3 && steelDn == null && mOrignJb.ZJ < (int)jb.ZJ)
                {
                    jb = mOrignJb;
                }
                mJieType = type;
                mJieLength = mVertSteel.mJieTou.GetJieTouLen(mVertSteel.GetStickEntity().Floor.GetMaoGuLength(jb));
            }
        }

        #endregion

        #region property

        internal int ZJ
        {
            get
            {
                // 0 when no vertical bar is attached.
                if (mVertSteel != null)
                    return (int)mVertSteel.JB.ZJ;
                return 0;
            }
        }

        internal JB_ZJ OrignJb
        {
            get { return mOrignJb; }
        }

        internal JB_ZJ JB
        {
            get { return mJb; }
            // Setting the working reinforcement recalculates the joint length only while the type
            // is automatic (0). The diameter is chosen the same way as in FindJie, minus the final
            // cap, and the length uses the table entry with the diameter, anchorage and
            // GetLaLength.
            set
            {
                mJb = value;
                // 更改总的接头类型
                int lev = GetBotLevel() + mY;
                JB_ZJ jb = mJb;
                var steelDn = GetDnSteel();
                if (steelDn != null && steelDn.JB.ZJ < (int)mJb.ZJ)
                {
                    jb = steelDn.JB;
                }
                if (steelDn == null && ChaLen > 0 && mJb.ZJ > (int)mChaJb.ZJ)
                {
                    jb = mChaJb;
                }
                var jietou = SearchJieTou.FindJieTou(lev, jb);
                if (mJieType == 0)
                {
                    mJieType = 0;
                    mJieLength = jietou.GetJieTouLen((int)jb.ZJ, Floor().GetMaoGuLength(jb), Floor().GetLaLength(jb));
                }
            }
        }

        internal JB_ZJ OrignJB
        {
            get { return mOrignJb; }
            set { mOrignJb = value; }
        }

        #endregion

        #region function

        /// <summary>
        /// The floor is looked up at the bottom level plus the vertical bar's stored DisBot, not
        /// the edited mY. This needs mVertSteel.
        /// </summary>
        internal virtual PillarFloor Floor()
        {
            int level = GetBotLevel() + mVertSteel.DisBot;
            return PillarForm.FloorGridView.GetFloorFromY(level);
        }

        internal virtual int BotHeight
        {
            // Offset of this bar's base in the view: a top bar sits at the current entity's
            // height, a mid bar at 0 and a bottom bar at minus the lower entity's height. Clones
            // with no view return the snapshot taken by Clone.
            get
            {
                if (mView == null)
                    return mBotHeigh;

                if (this is ViewSteelTop)
                    return mView.mEnt.Height;
                else if (this is ViewSteelMid)
                    return 0;
                else
                    return -mView.mDnEnt.Height;
            }
        }

        internal virtual int TopHeight
        {
            // The matching upper limit: the current plus upper entity heights for a top bar, the
            // current height for a mid bar, and 0 otherwise.
            get
            {
                if (mView == null)
                    return mTopHeight;

                if (this is ViewSteelTop)
                    return mView.mEnt.Height + mView.mUpEnt.Height;
                else if (this is ViewSteelMid)
                    return mView.mEnt.Height;
                return 0;
            }
        }

        /// <summary>
        /// Clone creates instances through Activator.CreateInstance, which needs a parameterless
        /// constructor. This one assigns nothing.
        /// </summary>
        internal ViewSteelBase()
        {
        }

        /// <summary>
        /// Order matters here: mY, mJb and mChaJb must be set before SetLength and FindJie, which
        /// read the level GetBotLevel() + mY and the reinforcement. Insert length and hooks come
        /// from the vertical bar's entity floor. FindJie(true) takes its type from the vertical
        /// bar's joint.
        /// </summary>
        internal ViewSteelBase(VertSteel vertsteel, RightView view, int x)
        {
            mVertSteel = vertsteel;
            mView = view;
            this.X = x;

            mChaLen = vertsteel.GetChaJin(vertsteel.GetStickEntity().Floor);
            mBotGou = vertsteel.GetWanGouLen(vertsteel.GetStickEntity().Floor, false);
            mTopGou = vertsteel.GetWanGouLen(vertsteel.GetStickEntity().Floor, true);
            mY = vertsteel.DisBot;

            // init value
            mJb = mOrignJb = vertsteel.SmallToLarge ? vertsteel.JB2 : vertsteel.JB;
            mChaJb = vertsteel.JB2;
            SetLength();

            mIsGao = vertsteel.IsGao;
            mIsJiao = vertsteel.IsJao;

            FindJie(true);
        }

        internal virtual double GetX()
        {
            return X;
        }

        internal virtual double GetY()
        {
            return 0;
        }

        internal virtual int GetLength()
        {
            return 0;
        }

        internal virtual System.Drawing.Color GetColor()
        {
            return System.Drawing.Color.Yellow;
        }

        /// <summary>
        /// Derived bars supply the level, length setup, entity and neighbours; calling these base
        /// versions throws.
        /// </summary>
        internal virtual int GetBotLevel()
        {
            throw new Exception("unkown level");
        }

        internal virtual void SetLength()
        {
            throw new Exception();
        }

        internal virtual StickEntity GetEnt()
        {
            throw new Exception();
        }

        internal virtual ViewSteelBase GetUpSteel()
        {
            throw new NotImplementedException();
        }

        internal virtual ViewSteelBase GetDnSteel()
        {
            throw new NotImplementedException();
        }

        internal virtual void SetDnSteel(ViewSteelBase steel)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region drawing

        /// <summary>
        /// A new style is built on each access; the arrow size is 0.4 of the 100 text height.
        /// </summary>
        protected DimensionStyle ViewTextStyle
        {
            get
            {
                DimensionStyle style = new DimensionStyle();
                style.TextHeight = 100f;
                style.ArrowSize = 100f * 0.4f;
                style.ArrowType = ArrowType.DimensionOrigin;
                style.DimensionLineColor = System.Drawing.Color.Purple;
                style.ExtensionLineColor = System.Drawing.Color.Purple;
                style.TextColor = System.Drawing.Color.Purple;
                return style;
            }
        }

        /// <summary>
        /// Draws the bar in the side view: red when it is the focused figure, otherwise GetColor().
        /// The main line runs up Length from (GetX(), GetY()).
        /// </summary>
        internal virtual void DrawSteel(Monitor g, bool fHasUpSteel, bool fHasDnSteel)
        {
            List<Pointf> lstPt = new List<Pointf>();
            bool flag = base.Equals(RightView.FocusSteel);
            g.SetColor((flag) ? System.Drawing.Color.Red : GetColor());

            Pointf pt1 = new Pointf(GetX(), GetY());
            Pointf pt2 = pt1 + Vectorf.YAxis * Length;


            if (mDiXingDis != 1)
            {
                Pointf pt111 = new Pointf(GetX(), mDiXingDis);
                g.DrawLine(pt111 - Vectorf.XAxis* 50, pt111 + Vectorf.XAxis * 50);
            }

            if (mRoofDis != 1)
            {
                Pointf pt112 = new Pointf(GetX(), TopHeight + mRoofDis);
                g.DrawLine(pt112 - Vectorf.XAxis * 50, pt112 + Vectorf.XAxis * 50);
            }

            Pointf pt0 = pt1;
            // A type-3 joint extends the drawn line down by JieLength, so it overlaps the bar
            // below.
            if (JieType == 3)
            {
                pt1 = new Pointf(pt1.X, pt1.Y - JieLength);
                pt2 = pt1 + Vectorf.YAxis * (Length + JieLength);
            }

            lstPt.Add(pt1);
            lstPt.Add(pt2);

            // The top hook is drawn only when no bar joins above. Its drawn run is capped at 200
            // with its sign kept, while the label shows the full value: TopGou = -350 draws -200
            // and labels it 350 at -100. Each SetEdit key matches a case in ReceiveInput, so
            // clicking the text edits that value.
            if (TopGou != 0 && fHasUpSteel == false)
            {
                int dL = Math.Min(Math.Abs(TopGou), 200) * ((TopGou < 0) ? -1 : 1);
                Pointf pt3 = pt2 + Vector2d.XAxis * dL * 0.5 + Vectorf.YAxis * 20;
                g.SetEdit("上弯钩");
                if (Math.Abs(TopGou) == 1)
                {
                    g.DrawText("按标准", pt3, 50, 0, TextAlignment.Center, 0.7f);
                    g.DrawPolyline(new Pointf[2]{ pt2 - Vectorf.XAxis* 50, pt2 + Vectorf.XAxis* 50 }, 30, false);
                }
                else
                {
                    g.DrawText(Math.Abs(TopGou).ToString(), pt3, 50, 0, TextAlignment.Center, 0.7f);
                    lstPt.Add(pt2 + Vectorf.XAxis * dL);
                }
            }

            // With zero length the main polyline is skipped.
            if (Length > 0) g.DrawPolyline(lstPt, 30, false);

            // 绘制插筋
            if (ChaLen > 0 && (this is ViewSteelBot) == false && GetDnSteel() == null)
            {
                if (Length > 0)
                    lstPt.Clear();
                if (JieType == 3 && Length > 0)
                    pt0.X = pt0.X + 40;
                lstPt.Add(pt0);
                Pointf pt3 = pt0 - Vectorf.YAxis * ChaLen;
                lstPt.Add(pt3);

                // The bottom hook on the insert follows the same 200 cap and only appears when no
                // bar joins below.
                if (BotGou != 0 && fHasDnSteel == false)
                {
                    int dL = Math.Min(Math.Abs(BotGou), 200) * ((BotGou < 0) ? -1 : 1);
                    Pointf pt4 = pt3 + Vector2d.XAxis * dL * 0.5 - Vectorf.YAxis * 20;
                    g.SetEdit("下弯钩");
                    g.DrawText(Math.Abs(BotGou).ToString(), pt4, 50, 0, TextAlignment.BottomRight, 0.7f);
                    lstPt.Add(pt3 + Vectorf.XAxis * dL);
                }
                g.SetColor((flag) ? System.Drawing.Color.Red : System.Drawing.Color.Green);
                g.DrawPolyline(lstPt, 50, false);

                Pointf pt5 = pt0 - Vectorf.YAxis * (ChaLen * 0.5) + Vectorf.XAxis * 20;
                g.DrawText(mChaJb.RepString + "--", pt5, 100, Overt.TOHU(270), TextAlignment.BottomLeft, 0.7f);

                g.SetEdit("长度");
                g.DrawText(ChaLen.ToString(), pt5, 100, Overt.TOHU(270), TextAlignment.Top, 0.7f);

                // When the bar's base lies inside the insert, the insert is split into two
                // editable labels: Y and ChaLen - Y. For example ChaLen 800 and Y 300 give 300 and
                // 500.
                if (Y < ChaLen && Y > 0)
                {
                    g.SetColor(System.Drawing.Color.Orange);
                    Pointf pt7 = pt0 - Vectorf.YAxis * Y;
                    Pointf pt8 = pt0 - Vectorf.YAxis * ChaLen;
                    Pointf pt9 = new Pointf((pt0.X + pt7.X) * 0.5, (pt0.Y + pt7.Y) * 0.5) - Vectorf.XAxis * 60;
                    g.SetEdit("高度");
                    g.DrawText(Y.ToString(), pt9, 50, Overt.TOHU(270), TextAlignment.Left, 0.7f);
                    Pointf pt10 = new Pointf((pt8.X + pt7.X) * 0.5, (pt8.Y + pt7.Y) * 0.5) - Vectorf.XAxis * 60;
                    g.SetEdit("箍筋高度");
                    g.DrawText((ChaLen - Y).ToString(), pt10, 50, Overt.TOHU(270), TextAlignment.Left, 0.7f);
                }
            }

            Pointf pt6 = new Pointf(pt1.X - 20, (pt1.Y + pt2.Y) / 2);
            g.SetColor(GetColor());

            if (Length > 0)
            {
                g.DrawText(mJb.RepString + " --", pt6, 100, Overt.TOHU(270), TextAlignment.Right, 0.7f);

                g.SetEdit("总长");
                g.DrawText((Length + JieLength).ToString(), pt6, 100, Overt.TOHU(270), TextAlignment.Middle, 0.7f);

                // The original reinforcement is shown in magenta when it is set and its diameter
                // differs from the working one.
                if (!mOrignJb.ZJ.IsZero && mOrignJb.ZJ != mJb.ZJ)
                {
                    pt6.X = pt6.X + 70;
                    g.SetColor(System.Drawing.Color.Magenta);
                    g.DrawText("配筋：" + mOrignJb.RepString, pt6, 50, Overt.TOHU(270), TextAlignment.Top, 0.7f);
                }
            }
        }

        /// <summary>
        /// Applies an edited label. The undo step is recorded first, and the method returns true in
        /// every case.
        /// </summary>
        protected override bool ReceiveInput(string edit, string value)
        {
            AddRecord();
            if (edit == "总长")
            {
                // 总长度不可编辑
            }
            else if (edit == "长度")
            {
                // A non-negative length moves Y by the difference, which through the Y setter also
                // grows ChaLen, so the insert's lower end stays fixed. For example ChaLen 600 and
                // Y 500 edited to 800 give Y 700, and the bottom stays at -100. A negative entry
                // keeps Y and sets the length to its absolute value, moving the lower end instead.
                int len1 = (int)Exp.Eval(value, false, null);
                if (len1 >= 0)
                {
                    int dis = len1 - ChaLen;
                    Y += dis;
                }
                else len1 = -len1;
                ChaLen = len1;
            }
            else if (edit == "上弯钩")
            {
                if (value.Trim() == "按标准")
                    TopGou = 1;
                else
                    SetWanGouLen(value, true);
            }
            else if (edit == "下弯钩")
            {
                SetWanGouLen(value, false);
            }
            else if (edit == "高度")
            {
                Y = (int)Exp.Eval(value, false, null);
            }
            else if (edit == "箍筋高度")
            {
                // The target is the part below the base: ChaLen 800 with Y 300 gives 500, and
                // entering 600 raises ChaLen by 100 to 900.
                int tempY = ChaLen - Y;
                int len1 = (int)Exp.Eval(value, false, null);
                ChaLen += len1 - tempY;
            }
            return true;
        }

        /// <summary>
        /// Like SetWanGouLen, but it ignores an upper neighbour and doesn't refresh the view list.
        /// "按标准" and "5d" leave the stored hook unchanged. Expressions see h as the diameter and e
        /// as the anchorage length.
        /// </summary>
        internal void SetFengDingWanGou(string len, bool fUp)
        {
            if (mVertSteel == null)
                return;

            if (GetDnSteel() != null && fUp == false)
                return;

            if (len.Trim() != "按标准" && len.Trim() != "5d")
            {
                int l = (int)Exp.Eval(len, false, "h", mVertSteel.JB.ZJ, "e", Floor().GetMaoGuLength(mVertSteel.JB));
                if (fUp)
                    mTopGou = l;
                else
                    mBotGou = l;
            }
        }

        /// <summary>
        /// A hook is refused on an end that has a neighbour. The view list is refreshed even when
        /// nothing changed.
        /// </summary>
        internal void SetWanGouLen(string len, bool fUp)
        {
            if (mVertSteel == null)
                return;

            if (GetUpSteel() != null)
            {
                if (fUp == true)
                    return;
            }
            if (GetDnSteel() != null && fUp == false)
                return;

            if (len.Trim() != "按标准" && len.Trim() != "5d")
            {
                int l =(int) Exp.Eval(len, false, "h", mVertSteel.JB.ZJ, "e", Floor().GetMaoGuLength(mVertSteel.JB));
                if (fUp)
                    mTopGou = l;
                else
                    mBotGou = l;
            }
            mView.ReSetList();
        }

        /// <summary>
        /// Marks the joint at the bar's base: types 0 and 1 get a filled circle and type 2 a
        /// vertical tick, each only when both an insert and a main bar exist or a lower bar joins.
        /// Type 6 always gets an X 80 across; other types get no mark.
        /// </summary>
        internal virtual void DrawJieTou(Monitor g)
        {
            g.SetColor(System.Drawing.Color.Red);
            // 长度小于10的不标注接头
            if (Length < 10 && ChaLen < 10)
                return;

            Pointf pt = new Pointf(GetX(), GetY());
            var steelDn = GetDnSteel();
            if (JieType == 0 ||JieType == 1)
            {
                if ((ChaLen > 0 && Length > 0) || steelDn != null)
                    g.FillCircle(pt, 30);
            }
            else if (JieType == 2)
            {
                if ((ChaLen > 0 && Length > 0) || steelDn != null)
                    g.DrawPolyline(new Pointf[]{ pt - Vectorf.YAxis * 60, pt + Vectorf.YAxis * 60 }, 60, false);
            }
            else if (JieType == 6)
            {
                float len = 40;
                Pointf pt1 = new Pointf(pt.X + len, pt.Y + len);
                Pointf pt2 = new Pointf(pt.X - len, pt.Y - len);
                g.DrawPolyline(new Pointf[] { pt1, pt2 }, 20, false);
                pt1 = new Pointf(pt.X - len, pt.Y + len);
                pt2 = new Pointf(pt.X + len, pt.Y - len);
                g.DrawPolyline(new Pointf[] { pt1, pt2 }, 20, false);
            }
        }

        #endregion

        #region Clone

        /// <summary>
        /// Produces a detached copy of a derived type without mView or mVertSteel. Values are read
        /// through getters, which round Length and may clamp Y or zero ChaLen on this object. mY
        /// and mY2 overwrite whatever Length set. The heights are snapshotted so that BotHeight and
        /// TopHeight still work without a view.
        /// </summary>
        public override Figure Clone()
        {
            Type t = this.GetType();
            ViewSteelBase steel = (ViewSteelBase)Activator.CreateInstance(t);
            steel.X = X;
            steel.Length = Length;
            steel.mY = Y;
            steel.mY2 = Y2;
            steel.mChaLen = ChaLen;
            steel.mJieLength = JieLength;
            steel.mJieType = mJieType;
            steel.mTopGou = mTopGou;
            steel.mBotGou = mBotGou;

            steel.mBotHeigh = BotHeight;
            steel.mTopHeight = TopHeight;

            steel.mJb = mJb;
            steel.mChaJb = mChaJb;
            steel.mIsGao = mIsGao;
            steel.mIsJiao = mIsJiao;
            return steel;
        }

        /// <summary>
        /// Copies through the setters, so the neighbours are moved as in a user edit. ChaLen is
        /// assigned after Y so it overrides the insert shift made by the Y setter. The raw mJieType
        /// keeps an automatic 0 from being frozen into a looked-up value.
        /// </summary>
        internal void CopyFormSteel(ViewSteelBase steel)
        {
            this.Y = steel.Y;
            this.Y2 = steel.Y2;
            this.ChaLen = steel.ChaLen;
            this.JieLength = steel.JieLength;
            this.JieType = steel.mJieType;
            this.TopGou = steel.TopGou;
            this.BotGou = steel.BotGou;
        }

        #endregion

        /// <summary>
        /// Draws up to three dimensions: main bottom (less JieLength) to botHei, main top to
        /// topHei, and insert bottom to botHei. Each is skipped when its ends coincide.
        /// </summary>
        internal virtual void DrawDimLine(Monitor g, int botHei, int topHei)
        {
            double X = GetX();
            Pointf pt1 = new Pointf(X, GetY() - JieLength);
            Pointf pt2 = new Pointf(X, botHei);
            if (Math.Abs(pt1.Y - pt2.Y) > 0.0f)
                Monitor.DimRotated(g, ViewTextStyle, Vectorf.YAxis, pt1, pt2, new Pointf(pt1.X - 50, pt2.Y), "");
            if (JieType == 3)
            {
                Pointf pt = new Pointf(X - 20, GetY() - JieLength * 0.5);
                g.SetColor(System.Drawing.Color.Blue);
                g.DrawText(JieLength.ToString(), pt, 50, Overt.TOHU(270), TextAlignment.Middle, 0.7f);
            }
            g.SetColor(System.Drawing.Color.Purple);
            pt1 = pt1 + Vectorf.YAxis * (Length + JieLength);
            pt2 = new Pointf(pt2.X, topHei);
            if (Math.Abs(pt1.Y - pt2.Y) > 0.0f)
                Monitor.DimRotated(g, ViewTextStyle, Vectorf.YAxis, pt1, pt2, new Pointf(pt1.X - 50, pt2.Y), "");
            if (ChaLen > 0)
            {
                pt1 = new Pointf(X, GetY() - ChaLen);
                pt2 = new Pointf(X, botHei);
                if (Math.Abs(pt1.Y - pt2.Y) > 0.0f)
                    Monitor.DimRotated(g, ViewTextStyle, Vectorf.YAxis, pt1, pt2, new Pointf(pt1.X - 50, pt2.Y), "");
            }
        }

        // 绘制三维模型
        internal void Draw3D(Geometry g, StickEntity ent)
        {

            // Builds one centre line for a cylinder: top hook, top end, optional detour, bottom
            // end, bottom hook. Heights are absolute via ent.mDisFloor. Both hooks point along the
            // shape's hook direction at the bar's point.
            if (Length == 0 && ChaLen == 0)
                return;
            Pointf p = mVertSteel.mPoint;
            Vector2d dir = ent.Shape.GetWanGouDirection(new Point2d(p.X, p.Y));
            List<Point3d> lstPt = new List<Point3d>();

            Point3d pt0 = new Point3d(p.X, p.Y, ent.mDisFloor + Y + Length);
            if (TopGou != 0)
            {
                Point3d pt1 = pt0 + dir.To3d() * TopGou;
                lstPt.Add(pt1);
            }
            var steelUp = GetUpSteel();
            if (steelUp != null)
            {
                // If the upper bar is offset by more than 0.1 in X or Y, the path goes across to
                // its position (translated by the entity offset), up to the entity top, and back
                // to this bar's position at the beam underside.
                if ((Math.Abs(steelUp.mVertSteel.Move.X) > 0.1)
                    || (Math.Abs(steelUp.mVertSteel.Move.Y) > 0.1))
                {
                    Pointf pt = (steelUp.mVertSteel.mPoint) + (steelUp.mVertSteel.GetStickEntity().Point - mVertSteel.GetStickEntity().Point);
                    Point3d pt10 = new Point3d(pt.X, pt.Y, pt0.Z);
                    Point3d pt11 = new Point3d(pt.X, pt.Y, ent.mDisFloor + ent.Height);
                    Point3d pt12 = new Point3d(pt0.X, pt0.Y, ent.mDisFloor + ent.Height - ent.BeamHeight);
                    
                    lstPt.Add(pt10);
                    lstPt.Add(pt11);
                    lstPt.Add(pt12);
                }
                else lstPt.Add(pt0);
            }
            else
                lstPt.Add(pt0);

            // The bottom is at the insert's lower end, and for type 3 also JieLength lower when
            // there is a floor below.
            Point3d pt2 = new Point3d(p.X, p.Y, ent.mDisFloor + Y - ChaLen);
            if (JieType == 3 && ent.Floor.DownFloor != null)
            {
                pt2 -= Vector3d.ZAxis * JieLength;
            }

            lstPt.Add(pt2);
            if (BotGou != 0)
            {
                Point3d pt3 = pt2 + dir.To3d() * BotGou;
                lstPt.Add(pt3);
            }
            Snow.Geometry.DrawCylinderPolyline(g, lstPt, 10, 15);
        }
    }
}
