/*
 * Models a pillar's vertical bars as one LinkViewSteel per floor, chained through mUpSteel and
 * mDnSteel. Each segment holds a start elevation mY, a length, an optional bottom insertion with
 * its hook, and a joint at its start. The constructor places a segment from floor data and from
 * expressions evaluated by Exp.Eval with the bar diameter and the floor's anchorage and lap
 * lengths. Linking through UpSteel or DnSteel strips the hooks and insertion on the joined ends
 * and stretches the lower segment to meet the upper one. ChangeLength and the ZhuangGao setter
 * move joints while keeping neighbours continuous, and Draw renders one segment with its labels
 * and the pillar border lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PillarOper;
using Grand;
using Forming;
using System.Drawing;
using System.Windows.Forms;

namespace PillarProject
{
    class LinkViewSteel
    {
        internal int mX;
        internal int mY;
        internal int mLength;       //拉筋长度
        internal int mChaLength;    //插筋长度
        internal int mTopGou;
        /// <summary>
        /// Bottom hook kept as expression text; BotGou evaluates it each time it is read.
        /// </summary>
        internal string mBotGou;
        internal JB_ZJ mJb;
        internal int mJieType;      //节点类型，0-无节点，1-对焊节点，2-套筒节点，3-丁接钢筋
        internal int mJieLength;
        internal int mFloorLevel;
        internal int mFloorHeight;
        internal string mZhuangGao;
        internal string mJieLenTxt = "";
        internal int mLae;
        internal int mLa;

        internal PillarFloor mFloor;
        /// <summary>
        /// Neighbour links; the constructor never sets them, so a new segment is standalone until
        /// UpSteel or DnSteel is assigned.
        /// </summary>
        LinkViewSteel mUpSteel;
        LinkViewSteel mDnSteel;
        /// <summary>
        /// length is the total including the joint. The change in total is pushed into the upper
        /// segment by raising its start and shortening it by the same amount, so its top end stays
        /// put; the recursion then repeats on it. Example: mJieLength 0, old mLength 2800, new
        /// length 3000 gives deltaLen 200, so the upper mY rises by 200 and its length drops by
        /// 200. The top segment ignores the requested value and is recomputed to end 50 below the
        /// floor top.
        /// </summary>
        internal void ChangeLength(int length)
        { // 修改全柱子的拉筋长度
            int deltaLen = (length - mJieLength - mLength);
            mLength = length - mJieLength;
            if (mUpSteel == null)
            {
                mLength = mFloor.Level + mFloor.Height - 50 - mY;
                return;
            }
            mUpSteel.mY += deltaLen;
            mUpSteel.mLength -= deltaLen;
            mUpSteel.ChangeLength(length);
       }
        internal LinkViewSteel UpSteel
        {
            get { return mUpSteel; }
            // Joining ends the lower bar at the upper bar's start, so the joined ends lose their
            // hooks and insertion.
            set
            {
                mUpSteel = value;
                mUpSteel.mBotGou = "";
                mUpSteel.mChaLength = 0;
                mTopGou = 0;
                mLength = mUpSteel.mY - mY;
            }
        }
        internal LinkViewSteel DnSteel
        {
            get { return mDnSteel; }
            set
            {
                mDnSteel = value;
                mDnSteel.mTopGou = 0;
                mBotGou = "";
                mChaLength = 0;
                mDnSteel.mLength = mY - mDnSteel.mY;
            }
        }
        /// <summary>
        /// Evaluates the bottom hook expression with the segment's diameter, anchorage and lap
        /// values; mJb must already be set.
        /// </summary>
        internal int BotGou { get { return (int)Exp.Eval(mBotGou, false, new object[] { "钢筋直径", mJb.ZJ, "锚固长度", mLae, "拉结长度", mLa }); } }

        internal LinkViewSteel()
        {
            mZhuangGao = "";
            mJieLenTxt = "";
            mTopJiaMi = -1;
            mBotJiaMi = -1;
        }
        /// <summary>
        /// zhuanggao is evaluated into an offset above floor level where the bar starts. For joint
        /// type 3 with dj03, the offset comes from jielength instead, scaled by 2.3 when x &gt; 0;
        /// for example, 500 becomes 1150.
        /// </summary>
        internal LinkViewSteel(PillarFloor floor, int x, string zhuanggao, JB_ZJ jb, int jietype, string jielength, int jieRound, string botGou, bool dj03 = false)
        {
            int deltaLen;
            mZhuangGao = "";
            mJieLenTxt = "";
            mTopJiaMi = -1;
            mBotJiaMi = -1;
            mX = x;
            mFloor = floor;
            mFloorLevel = floor.Level;
            mFloorHeight = floor.Height;
            mZhuangGao = zhuanggao;
            // mLae and mLa must be set before any Exp.Eval below, because each evaluation passes
            // them as variables.
            mLae = floor.GetMaoGuLength(jb);
            mLa = floor.GetLaLength(jb);
            deltaLen = (int)Exp.Eval(zhuanggao, false, new object[] { "钢筋直径", jb.ZJ, "锚固长度", mLae, "拉结长度", mLa });
            if (jietype == 3)
            {
                if (dj03)
                {
                    deltaLen = (int)Exp.Eval(jielength, false, new object[] { "钢筋直径", jb.ZJ, "锚固长度", mLae, "拉结长度", mLa });
                    if (x > 0) deltaLen = (int)(deltaLen * 2.3);
                }
            }
            mY = deltaLen + mFloorLevel;

            mLength = floor.Height;
            mLength = Rounding.Round(mLength, jieRound);
            // mDnSteel is always null in a freshly built segment, so every constructed segment
            // starts with an insertion of slab thickness plus offset, plus a bottom hook.
            if (mDnSteel == null) mChaLength = floor.Thick + deltaLen;
            if (mDnSteel == null)
                mBotGou = botGou == "" ? floor.GetGouLen(jb, false) + "" : botGou;
            // On the top floor the bar gets a top hook and stops 50 below the floor top instead of
            // running a full floor height.
            if (floor.UpFloor == null)
            {
                mTopGou = floor.GetGouLen(jb, true);
                mLength = floor.Height - deltaLen - 50;       //顶层上延50
                mLength = Rounding.Round(mLength, jieRound);
            }
            mJb = jb;
            mJieType = jietype;
            // Welded and sleeved joint lengths come from shared grid settings and are not rounded;
            // other types evaluate jielength, which needs mJb set just above.
            if (mJieType == 1) {
                mJieLenTxt = PillarForm.FloorGridView.mDuiHanLength;
                mJieLength = PillarForm.FloorGridView.DuiHanLength;
            }
            else if (mJieType == 2) { 
                mJieLenTxt = PillarForm.FloorGridView.mTaoTongLength; 
                mJieLength =  PillarForm.FloorGridView.TaoTongLength; 
            }
            else {
                mJieLenTxt = jielength;
                mJieLength = (int)Exp.Eval(mJieLenTxt, false, new object[] { "钢筋直径", mJb.ZJ, "锚固长度", mLae, "拉结长度", mLa });
                mJieLength = Rounding.Round(mJieLength, jieRound);
            }
        }
        public int X { get { return mX; } set { mX = value; } }
        public int Y { get { return mY; } set { mY = value; } }
        public int Length { get { return mLength; } set { mLength = value; } }
        public int ChaLength { get { return mChaLength; } set { mChaLength = value; } }
       /// <summary>
       /// Registers these property names with the undo step before the segment is edited.
       /// </summary>
       internal void AddToRecord(RecordStep step)
        {
            step.Add(this, "Y");
            step.Add(this, "Length");
            step.Add(this, "ChaLength");
            step.Add(this, "JieType");
            step.Add(this, "JieLength");
        }
        public string JieLenTxt
        {
            get { return mJieLenTxt; }
            set { mJieLenTxt = value; }
        }
        /// <summary>
        /// Returns the original expression while the current offset is within 5 of its value,
        /// otherwise the actual offset. Example: expression 500, offset 503 returns the expression;
        /// offset 520 returns "520".
        /// </summary>
        internal string GetZhuangGaoString()
        {
            int hei = (int)Exp.Eval(mZhuangGao, false, new object[] { "钢筋直径", mJb.ZJ, "锚固长度", mLae, "拉结长度", mLa });
            int floorhei = mY - mFloorLevel;
            if (Math.Abs(hei - floorhei) < 5) return mZhuangGao;
            return floorhei.ToString();
        }
        /// <summary>
        /// Same rule as GetZhuangGaoString, applied to the joint length text.
        /// </summary>
        internal string GetJieLengthString()
        {
            int str = (int)Exp.Eval(mJieLenTxt, false, new object[] { "钢筋直径", mJb.ZJ, "锚固长度", mLae, "拉结长度", mLa });
            int lent = mJieLength;
            if (Math.Abs(str - lent) < 5) return mJieLenTxt;
            return mJieLength.ToString();
        }
        public string ZhuangGao
        {
            get { return mZhuangGao; }
            // Moving the start keeps the top end fixed: mY shifts by hei, mLength shrinks by hei,
            // a present insertion grows by hei, and the lower segment grows so it still reaches
            // the new start. Example: offset raised from 500 to 700 gives hei 200.
            set { mZhuangGao = value;
                int deltaLen = (int)Exp.Eval(mZhuangGao, false, new object[] { "钢筋直径", mJb.ZJ, "锚固长度", mLae, "拉结长度", mLa });
                int hei = mFloorLevel + deltaLen - mY;
                mY += hei;
                mLength -= hei;
                if (mChaLength > 0) mChaLength += hei;
                if (mDnSteel != null) mDnSteel.mLength += hei;
            }
        }
        /// <summary>
        /// Type 3 segments alternate horizontally along the chain: a type 3 segment is drawn 40
        /// left unless the one below is already shifted. Examples: a bottom type 3 returns mX-40,
        /// the next returns mX, and the third returns mX-40 again. Welded and sleeved segments take
        /// the lower segment's drawn X so the joint lines up.
        /// </summary>
        internal int GetX()
        {
            if (mJieType == 3)
            {
                if (mDnSteel != null && mDnSteel.GetX() != mDnSteel.mX)
                    return mX;
                return mX - 40;
            }
            if (mJieType == 1 || mJieType == 2)
            {
                if (mDnSteel != null)
                    return mDnSteel.GetX();
            }
            return mX;
        }
        private int GetTopJiaMi()
        {
            // Strips the first four characters and the last one, splits on the separators,
            // evaluates each part with a beam height of 500 and a sixth of (height - 500), and
            // keeps the largest value, never less than 500. Plain text is read as a number with
            // the same 500 floor.
            if (mFloor.TopJiaMi.Contains("BORDER"))
            {
                if (mFloor.TopJiaMi.Length < 5) return 500;
                string topmi = mFloor.TopJiaMi.Substring(4, mFloor.TopJiaMi.Length - 5);
                string[] mi = topmi.Split(new char[] { ',', '-', '_', ' ' });
                int result = 500;
                if (mi == null) return 500;
                int ljz = 500; int h = (int)((mFloor.Height - 500) / 6d);
                for (int i = 0; i < mi.Length; ++i)
                {
                    double val = Exp.Eval(mi[i], false, new object[] { "梁高", ljz, "柱高", h });
                    if (val > result) result = (int)val;
                }
                return result;
            }
            else
            {
                double val = Text.Val(mFloor.TopJiaMi);
                if (val > 500) return (int)val;
                return 500;
            }
        }
        private int GetBotJiaMi()
        {
            if (mFloor.BotJiaMi.Contains("BORDER"))
            {
                if (mFloor.BotJiaMi.Length < 5) return 500;
                string botmi = mFloor.BotJiaMi.Substring(4, mFloor.BotJiaMi.Length - 5);
                string[] mi = botmi.Split(new char[] { ',', '-', '_', ' ' });
                int result = 500;
                if (mi == null) return 500;
                // Unlike the top, the variable here is the full height - 500, not a sixth of it.
                int ljz = 500; double h = mFloor.Height - 500;
                for (int i = 0; i < mi.Length; ++i)
                {
                    double val = Exp.Eval(mi[i], false, new object[] { "梁高", ljz, "柱高", h });
                    if (val > result) result = (int)val;
                }
                return result;
            }
            else
            {
                // A plain bottom value is an expression floored at 0, not 500.
                double val = Exp.Eval(mFloor.BotJiaMi, false, new object[] { "柱高", mFloor.Height - 500 });
                if (val > 0) return (int)val;
                return 0;
            }
        }
        /// <summary>
        /// -1 means not yet computed; Draw fills both lazily, and Clone leaves them at -1 so copies
        /// recompute.
        /// </summary>
        int mTopJiaMi = -1, mBotJiaMi = -1;
        DimensionStyle TextStyle
        {
            get
            {
                // A new style object is built on every read.
                DimensionStyle st = new DimensionStyle()
                {
                    TextHeight = 100,
                    ArrowSize = 40,
                    ArrowType = ArrowType.Tick,
                    DimensionLineColor = Color.Magenta,
                    ExtensionLineColor = Color.Magenta,
                    TextColor = Color.Cyan
                };
                return st;
            }
        }
        /// <summary>
        /// The polyline runs from the top hook end (if any) to the top and then down to the start;
        /// for type 3, the start is lowered by the joint length to show the overlap. The strings
        /// passed to SetEdit tag the drawn text with the pillar number and segment index.
        /// </summary>
        internal void Draw(Monitor g, int num, int index)
        {
            g.SetColor(Color.Green);
            int x = GetX();
            Pointf pf1 = new Pointf(x, mY);
            Pointf pf2 = new Pointf(x, mY + mLength);
            List<Pointf> pfs = new List<Pointf>();
            if (mTopGou != 0) pfs.Add(pf2 + (float)mTopGou * Vectorf.XAxis);
            pfs.Add(pf2);
            if (mJieType == 3) pf1.Y -= mJieLength;
            pfs.Add(pf1);
            g.DrawPolyline(pfs, 30);
            Pointf dimpf = new Pointf(pf1.X - 40, (pf1.Y + pf2.Y) / 2);
            if (mLength > 0)
            {
                g.SetColor(Color.White);
                g.SetEdit(num + "@拉筋" + index + "@拉筋长度");
                // The label shows the total length including the joint, matching the value
                // ChangeLength expects.
                g.DrawText((mLength + mJieLength).ToString(), dimpf, 150, MathUtil.PI270, 0, 0.7f);
            }
            g.SetColor(Color.DodgerBlue);
            int pillarHeight = mY - mFloorLevel;
            if (pillarHeight > 0)
            {
                Pointf pillarHeig = new Pointf(pf1.X + 50, (mFloorLevel + mY) * 0.5);
                g.SetEdit(num + "@拉筋" + index + "@柱高");
                g.DrawText(GetZhuangGaoString(), pillarHeig, 150, MathUtil.PI270, 9, 0.7f);
            }
            if (mJieLength > 0)
            {
                Pointf jiepf = new Pointf(pf1.X - 30, mY - mJieLength * 0.5);
                if (mDnSteel != null)
                {
                    int dnx = mDnSteel.GetX();
                    if (dnx < pf1.X) jiepf.X = dnx - 30;
                }
                g.SetEdit(num + "@拉筋" + index + "@节长度");
                if (mJieType == 3) g.DrawText(mJieLength.ToString(), jiepf, 50, MathUtil.PI270, 1, 0.7f);
            }
            g.SetColor(Color.Green);
            // The insertion is drawn only on the chain's bottom segment, from mX rather than GetX.
            if (mChaLength > 0 && mDnSteel == null)
            {
                pfs.Clear();
                pf1 = new Pointf(mX, mY);
                pfs.Add(pf1);
                pf1.Y -= mChaLength;
                pfs.Add(pf1);
                Monitor.DimRotated(g, TextStyle, Vectorf.YAxis, pfs[0], pfs[1], new Pointf(pfs[1].X - 70, pfs[1].Y), "");
                if (BotGou != 0)
                {
                    pfs.Add(pf1 + (float)BotGou * Vectorf.XAxis);
                    Pointf pf = pf1 + Vectorf.XAxis * 50 - Vectorf.YAxis * 30;
                    g.SetColor(Color.DodgerBlue);
                    g.SetEdit(num + "@拉筋" + index + "@底部钩");
                    g.DrawText(mBotGou.ToString(), pf, 50, 0, 8, 0.7f);
                }
                g.SetColor(Color.Green);
                g.DrawPolyline(pfs, 30);
                // nian is the insertion part below floor level. Example: thick 120 and offset 500
                // give ChaLength 620, and nian = 620 - 500 = 120.
                int nian = mChaLength - (mY - mFloorLevel);
                Pointf youxing = pf1 + Vectorf.YAxis * 0.5f * nian - Vectorf.XAxis * 60;
                g.SetColor(Color.White);
                g.DrawText(nian.ToString(), youxing, 100, MathUtil.PI270, 5, 0.7f);
            }
            g.SetColor(Color.Red);
            // Weld joints are marked by a filled circle at the start, and sleeve joints by an
            // 80-long vertical stroke.
            if (mJieType == 1)
            {
                Pointf pf = new Pointf(x, mY);
                g.FillCircle(pf, 30);
            }
            else if (mJieType == 2)
            {
                Pointf pf1_ = new Pointf(x, mY + 40);
                Pointf pf2_ = new Pointf(x, mY - 40);
                g.DrawPolyline(new Pointf[] { pf1_, pf2_ }, 40);
            }
            //柱边线
            if (mTopJiaMi == -1 || mBotJiaMi == -1)
            {
                mTopJiaMi = GetTopJiaMi();
                mBotJiaMi = GetBotJiaMi();
            }
            Pointf bot = new Pointf(mX, mFloorLevel + mBotJiaMi);
            Pointf top = new Pointf(mX, mFloorLevel + mFloorHeight - mTopJiaMi - mFloor.BeamHeight);
            g.SetColor(Color.Gray);
            g.DrawLine(bot - Vectorf.XAxis * 750, bot + Vectorf.XAxis * 750);  //下
            g.DrawLine(top - Vectorf.XAxis * 750, top + Vectorf.XAxis * 750);  //上
        }
        /// <summary>
        /// Copies values but not the up/down links, so the copy is unchained; mJb and mFloor
        /// references are shared with the source.
        /// </summary>
        internal LinkViewSteel Clone()
        {
            return new LinkViewSteel()
            {
                mX = this.mX,
                mY = this.mY,
                mLength = this.mLength,
                mChaLength = this.mChaLength,
                mTopGou = this.mTopGou,
                mBotGou = this.mBotGou,
                mJb = this.mJb,
                mJieType = this.mJieType,
                mJieLength = this.mJieLength,
                mJieLenTxt = this.mJieLenTxt,
                mFloorHeight = this.mFloorHeight,
                mFloorLevel = this.mFloorLevel,
                mZhuangGao = this.mZhuangGao,
                mLae = this.mLae,
                mLa = this.mLa,
                mFloor = this.mFloor
            };
        }
        /// <summary>
        /// Compares only position, length, bar grade and joint type and length; X, hooks and
        /// insertion are ignored.
        /// </summary>
        internal bool IsSame(LinkViewSteel steel)
        {
            if (mY != steel.mY) return false;
            if (mLength != steel.mLength) return false;
            if (mJb.JB != steel.mJb.JB) return false;
            if (mJieType != steel.mJieType) return false;
            if (mJieLength != steel.mJieLength) return false;
            return true;
        }
    }
    class LinkGrip : Grip
    {
        public LinkGrip(Pointf pf, object data) : base(pf, data, false) { }
        internal bool fStat = false;
        /// <summary>
        /// Each key press with Shift held toggles fStat.
        /// </summary>
        protected override void KeyDown(KeyEventArgs e)
        {
            if (e.Shift)
            {
                fStat = !fStat;
            }
        }
    }
}
