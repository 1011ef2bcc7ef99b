/*
 * Models one vertical bar of a StickEntity: its position relative to the stick, bottom and top
 * offsets, and packed fields that either defer to floor and grid defaults or hold explicit values.
 * GetChaJin, GetWanGouLen, GetJieType and GetJieLength decode those fields, and the setters
 * re-encode them, so reads and writes must go through these pairs. GetDnSteel and GetUpSteel link
 * a bar to the nearest bar of neighbouring sticks, and SetDownSteel, GetFallDownDis and
 * SetChaJinDaoDing build on that link. WriteFile and the stream constructor persist the fields in
 * a fixed order. Draw and Draw3D render the decoded geometry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Runtime.CompilerServices;
using Grand;
using Snow;
using PillarOper;
namespace PillarProject
{
    /// <summary>
    /// Most geometry reads go through Stick, Stick.Floor or PillarForm.FloorGridView, so almost
    /// every member other than SmallToLarge needs Stick set first.
    /// </summary>
    class VertSteel : IJoinSteel
    {
        internal StickEntity Stick;//所属的线条。相对楼层。
        internal Pointf mPoint;//钢筋竖筋的相对位置，相对线条。
        protected int mDisBot;//离下一层距离。-540到200。
        protected int mDisTop;//离上一层距离。-540到200。
        /// <summary>
        /// Bit 28 set means the low 28 bits hold an explicit depth. Bit 28 clear means GetChaJin
        /// derives the depth from the floor.
        /// </summary>
        protected uint mChaLen;//插筋深度，插入下一层深度。30到1500 + 268435456
        protected Vectorf mMove;//偏移位置。
        /// <summary>
        /// The top two bits are a mode: 0 follows the floor preset, 1 is +length, 2 is -length, 3
        /// is none. The low 14 bits hold the length.
        /// </summary>
        protected UInt16 mBotGou;//下面的预留长度。1到10000 + 49152
        protected UInt16 mTopGou;//上面的预留长度。1到10000 + 49152
        internal JieTouType mJieTou;//底部接头。
        internal JB_ZJ JB;
        internal JB_ZJ JB2;
        /// <summary>
        /// Bit 0 backs IsGao and bit 1 backs IsJao.
        /// </summary>
        internal byte mJiLu;//0.不高不角，1.高，2.角，3.高+角。
        /// <summary>
        /// Cached WanGou direction from the stick shape, filled on the first Draw that needs it.
        /// </summary>
        private Vector2d? WgFang;
        internal bool SmallToLarge
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Any missing link in the Stick.Floor.Building chain yields false rather than
                // throwing.
                if (Stick == null) return false;
                if (Stick.Floor == null) return false;
                if (Stick.Floor.Building == null) return false;
                return Stick.Floor.Building.SmallToLarge;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal VertSteel Clone()
        {
            // WgFang is not copied, so the clone recomputes it on its first Draw.
            VertSteel xin = new VertSteel();
            xin.Stick = this.Stick;
            xin.mPoint = this.mPoint;
            xin.mDisBot = this.mDisBot;
            xin.mDisTop = this.mDisTop;
            xin.mChaLen = this.mChaLen;
            xin.mMove = this.mMove;
            xin.mChaLen = this.mChaLen;
            xin.mBotGou = this.mBotGou;
            xin.mTopGou = this.mTopGou;
            // Only the joint object is cloned. The stick reference and JB values are shared by
            // plain assignment.
            xin.mJieTou = this.mJieTou.Clone();
            xin.JB = this.JB;
            xin.JB2 = this.JB2;
            xin.mJiLu = this.mJiLu;
            return xin;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PillarVert ChangeToShape()
        {
            // Only the relative point, the two flag bits and JB carry over. Offsets, ChaLen and
            // Gou values do not.
            return new PillarVert(this.mPoint)
            {
                IsGao = IsGao,
                IsJao = IsJao,
                JB = JB,
            };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddToRecord(RecordStep step)
        {
            // The strings are the field names, including the nested mType and mLenTxt of the
            // joint.
            step.Add(this, "mDisBot");
            step.Add(this, "mDisTop");
            step.Add(this, "mChaLen");
            step.Add(this, "mTopGou");
            step.Add(this, "mBotGou");
            step.Add(this, "mJieTou.mType");
            step.Add(this, "mJieTou.mLenTxt");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDownSteel(IJoinSteel steel, bool ChangeDnLength)
        {
            // No lower bar: the bar sits at its own point and its bottom Gou is forced to none
            // (0xc000).
            if (steel == null)
            {
                this.Move = new Vectorf();
                // ChaLen stores the raw value without bit 28, so GetChaJin keeps deriving the
                // depth unless that bit happens to be set.
                this.ChaLen = Stick.Floor.GetZhiMaoLength(JB) + Y;
                SetWanGouB(0);
            }
            else
            {
                VertSteel vert = (VertSteel)steel;
                // The lower bar loses its top WanGou because it now continues into this bar.
                vert.SetWanGouLen(0, true);
                if (ChangeDnLength)
                {
                    // Aligns the lower bar's top with this bar's bottom elevation, measured from
                    // the lower stick's TopLevel.
                    vert.DisTop = Stick.Level + this.DisBot - vert.Stick.TopLevel;
                }
                // Move is the plan offset from this bar to the lower bar, which MovePoint later
                // adds back.
                Vector2d move = vert.Point - this.Point;
                this.Move = new Vectorf(move.X, move.Y);
                // Explicit zero depth. This makes GetChaJin return 0, which GetDnSteel requires
                // before it will link this bar downward.
                mChaLen = (1 << 28);//不计算包柱，预留长度为0。
                mBotGou = 0;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetStickEntity(StickEntity ent)
        {
            this.Stick = ent;
        }
        internal StickEntity GetStick
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stick; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal StickEntity GetStickEntity()
        {
            return Stick;
        }
        /// <summary>大放脚变下层小柱需要变的参数。</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetFeng(bool fZhi, int baohu, string sWanGou, bool fFeiJiaoZhiMao)
        {
            int maogu = Stick.Floor.GetMaoGuLength(JB);
            int zhimao = Stick.Floor.GetZhiMaoLength(JB);
            // Example: straight anchor 600 and beam height 500 give 100. Beam height 700 gives
            // -100, which is replaced by -baohu.
            int baoceng = zhimao - Stick.BeamHeight;
            if (baoceng < 0) baoceng = -baohu;
            this.DisTop = baoceng;
            if (fZhi)
            {
                if (baoceng > 0)
                {
                    // With fZhi set, the top WanGou length is set to 1 in both branches.
                    SetWanGouLen(1, true);
                }
                else
                {
                    Exp.Eval(sWanGou, false, "封边判断", JB.ZJ, "毛骨", Stick.Floor.GetMaoGuLength(JB), "拉钩", Stick.Floor.GetLaLength(JB));
                    SetWanGouLen(1, true);
                }
            }
            else
            {
                // A non-IsJao bar with fFeiJiaoZhiMao set keeps DisTop at baoceng. Otherwise
                // DisTop drops to -baohu and the expression supplies the WanGou length.
                if (fFeiJiaoZhiMao && !IsJao)
                {
                    SetWanGouLen(1, true);
                }
                else
                {
                    this.DisTop = -baohu;
                    int wanLen = (int)Exp.Eval(sWanGou, false, "封边弯钩", JB.ZJ, "毛骨", Stick.Floor.GetMaoGuLength(JB), "拉钩", Stick.Floor.GetLaLength(JB));
                    SetWanGouLen(wanLen, true);
                }
            }
        }
        /// <summary>小放脚变大柱需要变的参数。</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal VertSteel GetUpSteel(List<StickEntity> ents, double len)//老外墙用的。
        {
            // A bar that already has a top WanGou is not joined to a bar above.
            if (ents == null || ents.Count == 0) return null;
            if (GetWanGouLen(Stick.Floor, true) != 0) return null;
            // Distances are compared squared, so len is squared once. The comparison is strict, so
            // a bar exactly len away is rejected and ties keep the first match.
            double minLen = Math.Pow(len, 2);
            VertSteel bestVert = null;
            for (int i = 0; i < ents.Count; i++)
            {
                if (ents[i].Shape.mVerts == null) continue;
                for (int j = 0; j < ents[i].Shape.mVerts.Length; j++)
                {
                    // The candidate's moved point is compared with this bar's unmoved point, the
                    // mirror of GetDnSteel.
                    double t = (ents[i].Shape.mVerts[j].MovePoint - Point).LengthSqrd();
                    int n1 = (int)ents[i].Shape.mVerts[j].JB.ZJ;
                    int n2 = (int)JB.ZJ;
                    if (t < minLen)
                    {
                        minLen = t;
                        bestVert = ents[i].Shape.mVerts[j];
                    }
                }
            }
            return bestVert;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal VertSteel GetDnSteel(List<StickEntity> ents, double len)
        {
            if (ents == null || ents.Count == 0) return null;
            // Only an explicit nonzero bottom Gou blocks the link. Mode 0 (preset) does not,
            // because mBotGou is then 0.
            if (mBotGou != 0 && GetWanGouLen(Stick.Floor, false) != 0) return null;
            // Only bars with zero ChaJin, such as those given an explicit zero by SetDownSteel,
            // continue into a lower bar.
            if (GetChaJin(Stick.Floor) != 0) return null;
            double minLen = Math.Pow(len, 2);
            VertSteel bestVert = null;
            for (int i = 0; i < ents.Count; i++)
            {
                if (ents[i].Shape.mVerts == null) continue;
                for (int j = 0; j < ents[i].Shape.mVerts.Length; j++)
                {
                    // The lower bar's own point is compared with this bar's moved point.
                    double t = (ents[i].Shape.mVerts[j].Point - this.MovePoint).LengthSqrd();
                    int n1 = (int)this.JB.ZJ;
                    int n2 = (int)ents[i].Shape.mVerts[j].JB.ZJ;
                    if (t < minLen)
                    {
                        minLen = t;
                        bestVert = ents[i].Shape.mVerts[j];
                    }
                }
            }
            if (bestVert == null) return null;
            // A lower bar that still has a top WanGou ends there, so no continuation is reported.
            if (bestVert.GetWanGouLen(bestVert.Stick.Floor, true) != 0) return null;
            return bestVert;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetDis(int bot, int top)
        {
            // Raw assignment that skips the DisBot and DisTop setter adjustments.
            mDisBot = bot;
            mDisTop = top;
        }
        public bool IsGao
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (mJiLu & 0x01) == 0x01; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mJiLu = (byte)((mJiLu & 0xfe) | (value ? 0x01 : 0x00)); }
        }
        public bool IsJao
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (mJiLu & 0x02) == 0x02; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mJiLu = (byte)((mJiLu & 0xfd) | (value ? 0x02 : 0x00)); }
        }
        /// <summary>如果这个竖筋下沉，下部需要下沉的距离。</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetFallDownDis()
        {
            VertSteel downVert = this;
            double downLength = 0;
            // Half of each joint length is counted per joint crossed.
            double dhLength = Text.Val(PillarForm.FloorGridView.mDuiHanLength) / 2;
            double ttLength = Text.Val(PillarForm.FloorGridView.mTaoTongLength) / 2;
            List<StickEntity> ents = this.GetStickEntity().DownStickEnts();
            VertSteel nonbotvert = GetDnSteel(ents, 5);
            // Walks down the chain of continuing bars with a fixed 5-unit tolerance. Each bar
            // found below this one adds half its joint length if its type is 1 or 2. This bar
            // itself is not counted.
            while (nonbotvert != null)
            {
                downVert = nonbotvert;
                ents = nonbotvert.Stick.DownStickEnts();
                nonbotvert = nonbotvert.GetDnSteel(ents, 5);
                int ttType = downVert.GetJieType(downVert.Stick.Floor);
                // Example: two lower bars, both type 2, with TaoTong length 80 give 40 + 40 = 80.
                if (ttType == 1)
                    downLength += dhLength;
                else if (ttType == 2)
                    downLength += ttLength;
            }
            return (int)downLength;
        }
        /// <returns>获取竖筋底部相对本层地坪的偏移。</returns>
        public int DisBot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mDisBot; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A zero-length bar moves its top together with its bottom, so Height + (value -
                // Height) - value stays 0.
                if (GetLength(Stick) == 0)
                {
                    mDisTop = value - Stick.Height;
                }
                mDisBot = value;
            }
        }
        /// <returns>获取竖筋顶部在本层地坪上偏移。</returns>
        public int DisTop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mDisTop; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // change is positive when the top is lowered.
                int change = mDisTop - value;
                mDisTop = value;
                // This is true when Height + DisTop - DisBot < 0, i.e. the top has gone below the
                // bottom. The bottom moves down by the same amount and ChaJin shrinks by it.
                // Example: Height 3000, DisBot 0, top 0 set to -3100 gives change 3100, DisBot
                // -3100, ChaJin minus 3100.
                if (DisBot - Stick.Height > DisTop)
                {
                    mDisBot -= change;
                    // Read after mDisBot changes, so a floor-derived ChaJin already includes the
                    // new bottom.
                    int chajin = GetChaJin(Stick.Floor);
                    SetChaLen(Stick.Floor, chajin - change);
                }
            }
        }
        public int ChaLen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (int)mChaLen; }
            // Writes the raw field, including flag bits, with no encoding.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mChaLen = (uint)value; }
        }
        public int TopGou
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mTopGou; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mTopGou = (UInt16)value; }
        }
        public int BotGou
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mBotGou; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mBotGou = (UInt16)value; }
        }
        public Vectorf Move
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mMove; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mMove = value; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VertSteel()
        {
            mJieTou = new JieTouType();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VertSteel(StickEntity ent, PillarVert vert)
        {
            mJieTou = new JieTouType();
            this.Stick = ent;
            this.mPoint = vert.Point;
            // JB2 starts equal to JB.
            this.JB = vert.JB;
            this.JB2 = vert.JB;
            mJiLu = (byte)((vert.IsGao ? 0x01 : 0x00) + (vert.IsJao ? 0x02 : 0x00));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CopyFromSteel(VertSteel steel)
        {
            // Position, Move, joint, JB and flags are left unchanged.
            this.mDisBot = steel.mDisBot;
            this.mDisTop = steel.mDisTop;
            this.mChaLen = steel.mChaLen;
            this.mTopGou = steel.mTopGou;
            this.mBotGou = steel.mBotGou;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void WriteFile(FStream f)
        {
            // Format version byte. The stream constructor branches on it, and the write order here
            // must match its read order.
            f.WriteByte(2);
            f.WritePointf(mPoint);
            f.WriteInt32(mDisBot);
            f.WriteInt32(mDisTop);
            f.WriteUInt32(mChaLen);
            f.WriteVectorf(mMove);
            f.WriteUInt16(mTopGou);
            f.WriteUInt16(mBotGou);
            mJieTou.WriteFile(f, Encoding.UTF8);
            f.WriteText(JB.ToString(), Encoding.UTF8);
            f.WriteText(JB2.ToString(), Encoding.UTF8);
            f.WriteByte(mJiLu);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal VertSteel(StickEntity stick, FStream f)
        {
            mJieTou = new JieTouType();
            this.Stick = stick;
            int ver = f.ReadByte();

            mPoint = f.ReadPointf();
            mDisBot = f.ReadInt32();
            mDisTop = f.ReadInt32();
            mChaLen = f.ReadUInt32();
            mMove = f.ReadVectorf();
            mTopGou = f.ReadUInt16();
            mBotGou = f.ReadUInt16();
            // Versions below 2 wrote text in Encoding.Default, and later versions write UTF-8.
            mJieTou.ReadFile(f, ver < 2 ? Encoding.Default : Encoding.UTF8);
            JB = (JB_ZJ)f.ReadText(ver < 2 ? Encoding.Default : Encoding.UTF8);
            // Version 0 streams have no JB2, which then keeps its default value.
            if (ver > 0)
            {
                JB2 = (JB_ZJ)f.ReadText(Encoding.UTF8);
            }
            mJiLu = f.ReadByte();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Transform(MatrixF mat)
        {
            // Only the relative point is transformed. mMove and the cached WgFang keep their
            // values.
            mPoint = mat * mPoint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Draw(Geometry g, Color color)
        {
            Vector2d wangouDir;
            // DwgMode 0 draws each nonzero WanGou as a 30-unit stub: the bottom one along the
            // shape direction, the top one opposite to it.
            if (StickEntity.DwgMode == 0)
            {
                g.SetColor(Color.Blue);
                if (GetWanGouLen(Stick.Floor, false) != 0)
                {
                    if (WgFang == null)
                    {
                        WgFang = Stick.Shape.GetWanGouDirection(new Point2d(mPoint.X, mPoint.Y));
                    }
                    wangouDir = WgFang.Value;
                    g.DrawPolyline(new Point2d[] { Point, Point + wangouDir * 30 }, 5, false);
                }
                if (GetWanGouLen(Stick.Floor, true) != 0)
                {
                    if (WgFang == null)
                    {
                        WgFang = Stick.Shape.GetWanGouDirection(new Point2d(mPoint.X, mPoint.Y));
                    }
                    wangouDir = WgFang.Value;
                    g.DrawPolyline(new Point2d[] { Point, Point - wangouDir * 30 }, 5, false);
                }
            }
            if (StickEntity.DwgMode == 0)
            {
                g.SetColor(color);
            }
            else if (StickEntity.DwgMode == 1)
            {
                g.SetColor(Color.Yellow);
            }
            Point2d pt = new Point2d(Point.X, Point.Y);
            if (StickEntity.DwgMode == 0)
            {
                g.FillCircle(pt.To3d(), 10);
            }
            else if (StickEntity.DwgMode == 1)
            {
                // DwgMode 1 draws an outline circle and labels it with the red channel of color.
                g.DrawCircle(pt.To3d(), 15);
                g.SetColor(Color.Magenta);
                Point3d pt2 = new Point3d(pt.X + 10, pt.Y + 10, 0);
                g.DrawString(color.R.ToString(), pt2, 20, -Math.PI / 4, 0.7, 1);
            }
            if (StickEntity.DwgMode == 0)
            {
                g.SetColor(Color.Blue);
            }
            else if (StickEntity.DwgMode == 1)
            {
                g.SetColor(Color.Yellow);
            }
            // In every mode the bar is labelled with the integer value of JB.ZJ.
            g.DrawString(((int)JB.ZJ).ToString(), pt.To3d(), 20, 0, 0.7, 5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetLength(StickEntity ent)
        {
            // Example: Height 3000, mDisTop 0 and mDisBot 0 give 3000. With mDisBot 2980 the
            // result is 20, which is at most 50 and so counts as 0.
            int realDis = ent.Height + mDisTop - mDisBot;
            if (realDis <= 50) return 0;
            return realDis;
        }
        //返回值只有为0时，表示统一柱身下沉，统一计算。否则，单独为单根插筋下沉。
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetChaJin(PillarFloor floor)
        {
            bool fSameSecDn = Stick.HasDownEnt();
            // Tests bit 28 of the packed value.
            int n = (int)mChaLen >> 28;
            if ((n & 1) == 0)
            {
                if (fSameSecDn)
                {
                    // When the stick has a lower entity, the depth is the lower floor's straight
                    // anchor length plus the bottom offset. Otherwise it is the floor thickness
                    // plus the offset, e.g. 500 + (-50) = 450.
                    return floor.DownFloor.GetZhiMaoLength(JB) + mDisBot;
                }
                else
                {
                    return floor.Thick + mDisBot;
                }
            }
            else return ((int)mChaLen << 4) >> 4;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetChaLen(PillarFloor floor, int len)
        {
            // The floor argument is not used. Negative lengths survive through the 28-bit mask and
            // the sign extension in GetChaJin.
            mChaLen = (uint)((1 << 28) | (len & 0xFFFFFFF));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetChaLenFloor(int len)
        {
            // Stores the value verbatim, so the caller must include bit 28 to make it explicit.
            mChaLen = (uint)len;
        }
        //获取弯钩长度，fUp为true，返回上层弯钩，false返回下层弯钩。
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool GetWanGou(PillarFloor floor, bool fUp)
        {
            UInt16 g = mTopGou;
            if (!fUp) g = mBotGou;
            int n = g >> 14;
            // Returns false only for mode 3, or for mode 0 with no floor.
            if ((n & 3) == 0)
            {
                if (floor == null) return false;
                return true;
            }
            else if ((n & 3) == 3) return false;
            else return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetWanGouLen(PillarFloor floor, bool fUp)
        {
            UInt16 g = mTopGou;
            if (!fUp) g = mBotGou;
            int n = g >> 14;
            int len = g & 0x3fff;
            if ((n & 3) == 0)
            {
                if (!fUp)
                {
                    // For a bottom Gou in preset mode, a match by absolute bottom elevation and JB
                    // takes precedence over the floor preset. The elevation always uses
                    // Stick.Floor, whatever floor is passed.
                    int? topGou = SearchJieTou.FindBotGou(Stick.Floor.Level + Stick.mDisFloor + DisBot, JB);
                    if (topGou != null) return (int)topGou;
                }
                if (floor == null) return 0;
                return floor.GetGouLen(JB, fUp);
            }
            else if ((n & 3) == 2)
            {
                return -len;
            }
            else if ((n & 3) == 1)
            {
                return len;
            }
            else if ((n & 3) == 3) return 0;
            else return 0;
        }

        //设置下面的弯钩数值。NaoGou-正表示向外，负表示向内。
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetWanGouB(int dlen)
        {
            UInt16 s;
            // Zero stores 0xc000, mode 3, which decodes to none.
            if (dlen == 0) s = 0xc000;
            else
            {
                int n = mBotGou;
                n >>= 14;
                // The sign is kept relative to the current mode: modes 0, 1 and 3 start as
                // positive (1), mode 2 starts as negative. A negative dlen flips it and its
                // magnitude is stored, so with mode 2 already set, +50 is stored as mode 2 and
                // reads back as -50.
                int nn = (n & 2) == 2 ? 2 : 1;
                if (n == 3) nn = 1;
                bool fNao = dlen < 0; if (fNao) { dlen = -dlen; nn = nn == 1 ? 2 : 1; }
                s = (UInt16)((nn << 14) + (dlen & 0x3fff));
            }
            this.BotGou = s;
        }

        //设置底部相对下面的弯钩长度。
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetWanGouLen(int dLen, bool fUp)
        {
            PillarFloor floor = this.Stick.Floor;
            // A value equal to the floor preset is stored as 0 (preset mode), so it follows later
            // preset changes. Any other value is encoded explicitly, as in SetWanGouB.
            if (floor.GetGouLen(JB, fUp) != dLen)//非预设的弯钩数值。
            {
                UInt16 s;
                if (dLen == 0) s = 0xc000;
                else
                {
                    int n = fUp ? mTopGou : mBotGou;
                    n >>= 14;
                    int nn = (n & 2) == 2 ? 2 : 1;
                    if (n == 3) nn = 1;
                    bool fNao = dLen < 0; if (fNao) { dLen = -dLen; nn = nn == 1 ? 2 : 1; }
                    s = (UInt16)((nn << 14) + (dLen & 0x3fff));
                }
                if (fUp) this.TopGou = s;
                else this.BotGou = s;
            }
            else//预设的数值。
            {
                if (fUp) this.TopGou = 0;
                else this.BotGou = 0;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetJieType(int tp)
        {
            int type = GetJieType(Stick.Floor);
            // No change when the requested type already equals the effective type. A mType of 0
            // that the grid resolves to tp stays 0.
            if (tp == type) return;
            mJieTou.mType = (byte)tp;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetJieLength(int length)
        {
            var type = mJieTou.mType;
            var lenTxt = GetJieLength(Stick.Floor, JB);
            // A bar that follows the grid keeps doing so if the length matches the derived one.
            if (type == 0 && length == lenTxt) return;
            // Types 1 and 2 take their length text from the global settings and ignore the
            // argument.
            if (type == 1 || type == 2)
            {
                if (type == 1) mJieTou.mLenTxt = PillarForm.FloorGridView.mDuiHanLength;
                else if (type == 2) mJieTou.mLenTxt = PillarForm.FloorGridView.mTaoTongLength;
                return;
            }
            // Any other case pins the current effective type and stores the length as text.
            mJieTou.mType = (byte)GetJieType(Stick.Floor);
            mJieTou.mLenTxt = length.ToString();
        }
        public int JieType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetJieType(Stick.Floor); }
        }
        public int JieLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetJieLength(Stick.Floor, JB); }
        }
        public int Y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return DisBot; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetJieType(PillarFloor floor)
        {
            // Type 0, or a zero-length bar, defers to the grid lookup at the bar's absolute bottom
            // elevation.
            if (mJieTou.mType == 0 || GetLength(Stick) == 0)
            {
                return PillarForm.FloorGridView.GetJieTou(floor.Level + Stick.mDisFloor + DisBot, JB).Type;
            }
            return mJieTou.mType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetJieLength(PillarFloor floor, JB_ZJ jzj)
        {
            int changDuRound = PillarForm.FloorGridView.mChangDuRound;
            // Type 0 uses the grid joint at the bottom elevation. Type 6 gives 0, types 1 and 2
            // give the global lengths, type 3 derives from the MaoGu length, and other types
            // derive from JB.ZJ. Types 3 and above are rounded by mChangDuRound.
            if (mJieTou.mType == 0) return floor.GetJieTouLen(PillarForm.FloorGridView.GetJieTou(floor.Level + Stick.mDisFloor + DisBot, JB), JB);
            else if (mJieTou.mType == 6) return 0;
            else if (mJieTou.mType == 1) return PillarForm.FloorGridView.DuiHanLength;
            else if (mJieTou.mType == 2) return PillarForm.FloorGridView.TaoTongLength;
            else if (mJieTou.mType == 3) return Rounding.Round(mJieTou.GetJieTouLen(floor.GetMaoGuLength(jzj)), changDuRound);
            else return Rounding.Round(mJieTou.GetJieTouLen((int)JB.ZJ), changDuRound);//手动设置的插筋接头的长度。
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetFengDing(int baohuceng, string sWanGou, bool fFeiJiaoZhiMao)
        {
            int wanLen = (int)Exp.Eval(sWanGou, false, "封顶弯钩", JB.ZJ, "毛骨", Stick.Floor.GetMaoGuLength(JB), "拉钩", Stick.Floor.GetLaLength(JB));
            // Set directly, bypassing the DisTop setter, so the adjustment below runs here
            // instead.
            this.mDisTop = baohuceng;
            if (DisBot - Stick.Height > DisTop)
            {
                // change is negative here. The bottom is moved up to DisTop + Height, and ChaJin
                // is lengthened by the same negative amount, which shortens it.
                int change = DisTop - (DisBot - Stick.Height);
                DisBot += change;
                int chajin = GetChaJin(Stick.Floor);
                SetChaLen(Stick.Floor,
                    chajin + change);
            }
            if (fFeiJiaoZhiMao && !IsJao)
            {
                int zimao = Stick.Floor.GetZhiMaoLength(JB);
                // For non-IsJao bars with fFeiJiaoZhiMao set, a beam taller than the straight
                // anchor length gets WanGou length 1. Otherwise the expression result is used.
                if (Stick.BeamHeight > zimao)
                {
                    SetWanGouLen(1, true);
                }
                else SetWanGouLen(wanLen, true);
            }
            else SetWanGouLen(wanLen, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetChaJinDaoDing(List<StickEntity> dnEnts)
        {
            int chajin = GetChaJin(Stick.Floor);
            VertSteel downVert = this;
            VertSteel nonbotvert = GetDnSteel(dnEnts, PillarForm.FloorGridView.GetLianJieDis(Stick.BeamHeight));
            // A zero or negative ChaJin leaves the bar unchanged.
            if (chajin > 0)//避免与降板冲突。
            {
                // The bar is pulled up to the top when no continuing bar lies below within the
                // connection distance, or when that bar reports a top WanGou.
                if (nonbotvert == null || nonbotvert.GetWanGou(Stick.Floor, true))//正常的缩进到顶。
                {
                    int it = GetLength(Stick);
                    // The length is nonzero before this, so the setter leaves mDisTop alone and
                    // the bar becomes zero length. Example: Height 3000, DisBot 0, DisTop 0 and
                    // ChaJin 500 give DisBot 3000 and an explicit ChaJin of 3500.
                    DisBot += it;
                    int newChajin = (1 << 28) + chajin + it;
                    SetChaLenFloor(newChajin);
                }
            }
        }

        public Point2d Point
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Point2d mPoint2d = new Point2d(mPoint.X, mPoint.Y);
                // The relative point is rotated by the stick angle about the origin, then
                // translated by the stick's position.
                Point2d rtt = mPoint2d.Rotate(new Point2d(), Stick.AngRotate);
                return new Point2d(rtt.X + Stick.Point.X, rtt.Y + Stick.Point.Y);
            }
        }
        internal Pointf PointF
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new Pointf(Point.X, Point.Y);
            }
        }
        internal Point2d MovePoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Point2d mPoint2d = new Point2d(mPoint.X, mPoint.Y);
                Point2d rtt = mPoint2d.Rotate(new Point2d(), Stick.AngRotate);
                // mMove is added after rotation, so it is in plan coordinates rather than stick
                // coordinates.
                return new Point2d(rtt.X + mMove.X + Stick.Point.X, rtt.Y + mMove.Y + Stick.Point.Y);
            }
        }
        internal Pointf MovePointF
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Point2d mPoint2d = new Point2d(mPoint.X, mPoint.Y);
                Point2d rtt = mPoint2d.Rotate(new Point2d(), Stick.AngRotate);
                return new Pointf(rtt.X + mMove.X + Stick.Point.X, rtt.Y + mMove.Y + Stick.Point.Y);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Pointf GetMovePoint(StickEntity ent)
        {
            // Unlike MovePoint, this ignores mMove and places the relative point in the frame of
            // the given entity.
            Point2d mPoint2d = new Point2d(mPoint.X, mPoint.Y);
            Point2d newPoint = mPoint2d.Rotate(new Point2d(), ent.AngRotate);
            return new Pointf(newPoint.X + ent.Point.X, newPoint.Y + ent.Point.Y);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Draw3D(Geometry g, StickEntity ent)
        {
            Vector2d wangouDir = ent.Shape.GetWanGouDirection(
                new Point2d(mPoint.X, mPoint.Y));
            // Polyline order from top to bottom: top WanGou end, top, bottom, bottom WanGou end.
            // Coordinates are in the entity's frame, using the unrotated relative point.
            List<Point3d> pts = new List<Point3d>();

            int topLen = GetWanGouLen(ent.Floor, true);

            Point3d zp1 = new Point3d(mPoint.X, mPoint.Y,
                ent.mDisFloor + DisBot + GetLength(ent));

            if (topLen != 0)
            {
                Point3d wp1 = zp1 + wangouDir.To3d() * topLen;
                pts.Add(wp1);
            }
            pts.Add(zp1);


            // The bottom extends below the bar's bottom offset by the ChaJin depth.
            Point3d zp2 = new Point3d(mPoint.X, mPoint.Y,
                ent.mDisFloor + DisBot - GetChaJin(ent.Floor));

            int jieType = GetJieType(ent.Floor);
            int jieLen = GetJieLength(ent.Floor, JB);
            // A type 3 joint is drawn as extra length below the bottom, but only when a lower
            // floor exists.
            if (jieType == 3 && ent.Floor.DownFloor != null)
            {
                zp2 = zp2 - Vector3d.ZAxis * jieLen;
            }
            pts.Add(zp2);


            int botLen = GetWanGouLen(ent.Floor, false);
            if (botLen != 0)
            {
                Point3d wp2 = zp2 + wangouDir.To3d() * botLen;
                pts.Add(wp2);
            }
            Snow.Geometry.DrawCylinderPolyline(g, pts, 10, 5);
        }
    }
}
