/*
 * Holds one storey of a column model: its height and repeat count, its own reinforcement settings,
 * its joint list, its entities, its wall shapes and its link records. Most settings are overrides,
 * and an empty string, zero or -1 means "use the building's value" from the owning FloorGridView.
 * The length helpers turn those settings into millimetre values, often by evaluating a stored
 * expression through Grand.Exp.Eval. Floors form a chain through their up and down links, and the
 * chain gives each floor its elevation. Entity searches use that elevation and plan-view bounds to
 * find columns above, below or beside a given one, and WriteFile and ReadFile keep the binary
 * layout in step by a version byte.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace PillarProject
{
    /// <summary>
    /// Most getters read mBuilding, so Building must be set before settings, Level or the length
    /// helpers are used.
    /// </summary>
    internal class PillarFloor
    {
        /// <summary>
        /// Shared static reference to one floor instance; nothing in this class assigns it.
        /// </summary>
        internal static PillarFloor Current;

        /// <summary>
        /// Storey height in millimetres, stored as ushort, so it is limited to 0..65535.
        /// </summary>
        private ushort mHeight;
        private string mName;
        /// <summary>
        /// Repeat count: GetLevel multiplies the height by it, so a floor with mNum 3 stands for
        /// three identical storeys.
        /// </summary>
        private ushort mNum;
        /// <summary>
        /// Up and down neighbours are set separately by SetUpFloor and SetDownFloor; neither call
        /// updates the other floor's back link.
        /// </summary>
        private PillarFloor mUpFloor;
        private PillarFloor mDownFloor;
        private FloorGridView mBuilding;
        /// <summary>
        /// Flags stored and restored by WriteFile and ReadFile; this class does not otherwise act
        /// on them.
        /// </summary>
        internal bool mChange;
        internal bool mLock;
        internal bool mOriginLocation;
        /// <summary>
        /// The initializer's collection has no owner; both constructors replace it with one created
        /// for this floor.
        /// </summary>
        private FloorEntitys mEnts = new FloorEntitys();
        internal FloorJieTou.List mJieTous = new FloorJieTou.List();
        internal static int sZhuGao = 0;
        internal Dictionary<string, WallListData> mWallShapes = new Dictionary<string, WallListData>();
        internal bool Newmode;
        /// <summary>
        /// Override fields: zero (mThick, mQuake, mConcrete and both covers), -1 (mBeamHeight) or
        /// an empty string (the expression fields) means the building's value applies.
        /// </summary>
        private int mThick;
        private string mBotGou = "";
        private string mTopGou = "";
        private string mTopJiaMi = "";
        private string mBotJiaMi = "";
        private int mGuJinBaoHu;
        private int mLaGouBaoHu;
        private int mBeamHeight = -1;
        private int mQuake;
        private int mConcrete;
        private string mZhiMaoChangDu = "";
        internal string mJiZhiMao = "";
        /// <summary>
        /// Link records keyed by a byte ID; FindBotGou looks them up by a key derived from the bar
        /// spec, and ReadFile fills them by each link's ID.
        /// </summary>
        internal Dictionary<byte, LinkData> LinkDatas = new Dictionary<byte, LinkData>();

        /// <summary>
        /// Leaves name null, height 0 and count 0; ReadFile, or the property setters, must fill
        /// them in.
        /// </summary>
        public PillarFloor()
        {
            mEnts = new FloorEntitys(this);
        }

        /// <summary>
        /// Unlike the Height setter, this does no range check: the ushort cast is unchecked by
        /// default, so 70000 would be stored as 4464.
        /// </summary>
        public PillarFloor(string name, int height = 3000)
        {
            mEnts = new FloorEntitys(this);
            mName = name;
            mHeight = (ushort)height;
            mNum = 1;
        }

        internal FloorGridView Building
        {
            get { return mBuilding; }
            set { mBuilding = value; }
        }

        /// <summary>
        /// Gets the bottom hook length for a bar spec by evaluating an expression with jb.ZJ passed
        /// as its integer argument.
        /// </summary>
        internal int? FindBotGou(Grand.JB_ZJ jb)
        {
            LinkData link;
            // When CreateVersion is 0, the floor's own LinkDatas keyed by the spec's hash byte are
            // used, and the fallback is the first floor's BotGou rather than this floor's.
            if (PillarForm.CreateVersion == 0)
            {
                if (LinkDatas.TryGetValue((byte)jb.GetHashCode(), out link) && link.BWg != "")
                {
                    return (int)Grand.Exp.Eval(link.BWg, false, new object[] { "", jb.ZJ.ToInt32() });
                }
                return (int)Grand.Exp.Eval(PillarForm.FloorGridView.GetFloor(0).BotGou, false, new object[] { "", jb.ZJ.ToInt32() });
            }
            // Otherwise the building's link lookup is tried first, and then this floor's BotGou,
            // which itself falls back to the building's expression.
            LinkData found = PillarForm.FloorGridView.Find(jb, this);
            if (found != null && found.BWg != "")
            {
                return (int)Grand.Exp.Eval(found.BWg, false, new object[] { "", jb.ZJ.ToInt32() });
            }
            string gou = BotGou;
            return (int)Grand.Exp.Eval(gou, false, new object[] { "", jb.ZJ.ToInt32() });
        }

        /// <summary>
        /// With no matching link, type 1 with an empty length string is returned.
        /// </summary>
        internal JieTouType FindJieTouType(Grand.JB_ZJ jb)
        {
            LinkData link = PillarForm.FloorGridView.Find(jb, this);
            if (link == null)
            {
                return new JieTouType(1, "");
            }
            return new JieTouType(link.JtType, link.JLenght);
        }

        /// <summary>
        /// Copies only the reinforcement overrides and deep-clones the joint list. Name, height,
        /// count, entities, wall shapes, links and the two anchorage expressions stay as they were
        /// on this floor.
        /// </summary>
        internal void CloneFrom(PillarFloor floor)
        {
            mThick = floor.mThick;
            mBotGou = floor.mBotGou;
            mTopGou = floor.mTopGou;
            mTopJiaMi = floor.mTopJiaMi;
            mBotJiaMi = floor.mBotJiaMi;
            mGuJinBaoHu = floor.mGuJinBaoHu;
            mLaGouBaoHu = floor.mLaGouBaoHu;
            mBeamHeight = floor.mBeamHeight;
            mQuake = floor.mQuake;
            mConcrete = floor.mConcrete;
            mJieTous = new FloorJieTou.List();
            for (int i = 0; i < floor.mJieTous.Count; i++)
            {
                mJieTous.Add(floor.mJieTous[i].Clone());
            }
        }

        /// <summary>
        /// Anchorage length. When both quake and concrete are inherited, the building computes it.
        /// Otherwise the table lookup uses the first character of QuakeString together with
        /// ConcreteString, and either of those may still come from the building.
        /// </summary>
        internal int GetMaoGuLength(Grand.JB_ZJ jb)
        {
            if (mQuake == 0 && mConcrete == 0)
            {
                return mBuilding.GetMaoGuLength(jb);
            }
            return Etable.Dgv.GetLae_Lie(QuakeString.Substring(0, 1), ConcreteString, jb.ToString(), 0f);
        }

        /// <summary>
        /// Same choice as GetMaoGuLength, but the table lookup passes no quake grade.
        /// </summary>
        internal int GetLaLength(Grand.JB_ZJ jb)
        {
            if (mQuake == 0 && mConcrete == 0)
            {
                return mBuilding.GetLaLength(jb);
            }
            return Etable.Dgv.GetLae_Lie("", ConcreteString, jb.ToString(), 0f);
        }

        /// <summary>
        /// Both lengths are computed before the expression is chosen, so they feed the evaluation
        /// as its second and third values after jb.ZJ. The floor's own expression wins when it is
        /// set, and the building's is used otherwise.
        /// </summary>
        internal int GetZhiMaoLength(Grand.JB_ZJ jb)
        {
            int laLength = GetLaLength(jb);
            int maoGuLength = GetMaoGuLength(jb);
            if (mZhiMaoChangDu == "")
            {
                string expr = mBuilding.mZhiMaoChangDu;
                return (int)Grand.Exp.Eval(expr, false, new object[] { "", jb.ZJ, "", maoGuLength, "", laLength });
            }
            return (int)Grand.Exp.Eval(mZhiMaoChangDu, false, new object[] { "", jb.ZJ, "", maoGuLength, "", laLength });
        }

        internal int GetLianJieDis(int height)
        {
            return mBuilding.GetLianJieDis(height);
        }

        /// <summary>
        /// Adds 80 to the length and takes off the cover on both sides, then rounds with a step of
        /// 10. For example, length 500 with cover 25 gives 500 + 80 - 50 = 530 before rounding.
        /// </summary>
        internal int ComputeLaGou(int lenght)
        {
            return PillarOper.Rounding.Round(lenght + 80 - LaGouBaoHu * 2, 10);
        }

        /// <summary>
        /// Same formula as ComputeLaGou, using the main-bar cover instead of the tie cover.
        /// </summary>
        internal int ComputeGuJin(int lenght)
        {
            return PillarOper.Rounding.Round(lenght + 80 - GuJinBaoHu * 2, 10);
        }

        /// <summary>
        /// Default lengths come from the building for this floor's Level, with index 0 used when
        /// fUp is set and index 1 otherwise. A joint entry for this floor can override them.
        /// </summary>
        internal ushort GetZhuangLength(bool fUp, Grand.JB_ZJ jb)
        {
            if (mBuilding == null)
            {
                return 0;
            }
            int[] lengths = mBuilding.GetZhuangLength(Level, jb);
            int length = fUp ? lengths[0] : lengths[1];
            List<FloorJieTou.List> jieTouLists = mBuilding.mJieTouList;
            FloorJieTou.List found = null;
            // An exact spec match ends the search. Failing that, among lists whose ZJ is larger
            // than jb.ZJ, the one with the largest ZJ is kept: for lists at 20 and 25 and jb.ZJ
            // 18, the list at 25 is used.
            foreach (FloorJieTou.List list in jieTouLists)
            {
                if (list.JBZJ == jb)
                {
                    found = list;
                    break;
                }
                if (jb.ZJ < (int)list.JBZJ.ZJ)
                {
                    if (found == null || list.JBZJ.ZJ > (int)found.JBZJ.ZJ)
                    {
                        found = list;
                    }
                }
            }
            if (found == null)
            {
                return (ushort)length;
            }
            // Only an entry whose Floor is this instance counts. Its high or low length text is
            // parsed with Grand.Text.Val and cast to ushort.
            for (int i = 0; i < found.Count; i++)
            {
                FloorJieTou jieTou = found[i];
                if (jieTou.Floor == this)
                {
                    if (fUp)
                    {
                        return (ushort)Grand.Text.Val(jieTou.mHighLength);
                    }
                    return (ushort)Grand.Text.Val(jieTou.mLowLength);
                }
            }
            return (ushort)length;
        }

        /// <summary>
        /// The getter falls back to the building when nothing is stored. The setter stores 0
        /// whenever the value equals the building's, so the floor keeps following later building
        /// changes.
        /// </summary>
        internal QuakeType Quake
        {
            get
            {
                if (mQuake == 0)
                {
                    return mBuilding.mQuake;
                }
                return (QuakeType)mQuake;
            }
            set
            {
                if (value != mBuilding.mQuake)
                {
                    mQuake = (int)value;
                    return;
                }
                mQuake = 0;
            }
        }

        internal ConcreteType Concrete
        {
            get
            {
                if (mConcrete == 0)
                {
                    return mBuilding.mConcrete;
                }
                return (ConcreteType)mConcrete;
            }
            set
            {
                if (value != mBuilding.mConcrete)
                {
                    mConcrete = (int)value;
                    return;
                }
                mConcrete = 0;
            }
        }

        /// <summary>
        /// The getter indexes a fixed name table by mQuake, so mQuake must stay within 0..4. The
        /// setter searches from index 1 and leaves mQuake unchanged when no name matches.
        /// </summary>
        internal string QuakeString
        {
            get
            {
                if (mQuake == 0)
                {
                    return mBuilding.QuakeString;
                }
                string[] names = new string[] { "", "", "", "", "" };
                return names[mQuake];
            }
            set
            {
                string[] names = new string[] { "", "", "", "", "" };
                for (int i = 1; i < names.Length; i++)
                {
                    if (value == names[i])
                    {
                        mQuake = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as QuakeString with a ten-entry table, so mConcrete must stay within 0..9.
        /// </summary>
        internal string ConcreteString
        {
            get
            {
                if (mConcrete == 0)
                {
                    return mBuilding.ConcreteString;
                }
                string[] names = new string[] { "", "", "", "", "", "", "", "", "", "" };
                return names[mConcrete];
            }
            set
            {
                string[] names = new string[] { "", "", "", "", "", "", "", "", "", "" };
                for (int i = 1; i < names.Length; i++)
                {
                    if (value == names[i])
                    {
                        mConcrete = i;
                        return;
                    }
                }
            }
        }

        internal string ZhiMaoChangDu
        {
            get
            {
                if (mZhiMaoChangDu != "")
                {
                    return mZhiMaoChangDu;
                }
                return mBuilding.mZhiMaoChangDu;
            }
            set { mZhiMaoChangDu = value; }
        }

        internal string JiZhiMaoChangDu
        {
            get
            {
                if (mJiZhiMao != "")
                {
                    return mJiZhiMao;
                }
                return mBuilding.mJiZhiMao;
            }
            set { mJiZhiMao = value; }
        }

        /// <summary>
        /// The -1 sentinel means "inherit". Because the setter stores Math.Abs of the value,
        /// assigning -1 stores 1 and cannot restore inheritance, and int.MinValue makes Math.Abs
        /// throw OverflowException.
        /// </summary>
        internal int BeamHeight
        {
            get
            {
                if (mBeamHeight != -1)
                {
                    return mBeamHeight;
                }
                return mBuilding.mBeamHeight;
            }
            set { mBeamHeight = Math.Abs(value); }
        }

        internal string BotGou
        {
            get
            {
                if (mBotGou != "")
                {
                    return mBotGou;
                }
                return mBuilding.mBotGou;
            }
            set { mBotGou = value; }
        }

        internal string TopGou
        {
            get
            {
                if (mTopGou != "")
                {
                    return mTopGou;
                }
                return mBuilding.mTopGou;
            }
            set { mTopGou = value; }
        }

        /// <summary>
        /// Top dense zone is one sixth of the storey height, but at least 500. For example, 3000
        /// gives 500 and 4200 gives 700.
        /// </summary>
        internal int GetTopJiaMi()
        {
            int length = (int)(Height / 6d);
            if (length <= 500)
            {
                return 500;
            }
            return length;
        }

        internal int GetBotJiaMi()
        {
            if (BotJiaMi.Contains(""))
            {
                return GetTopJiaMi();
            }
            return (int)(Height / 3d);
        }

        internal string TopJiaMi
        {
            get
            {
                if (mTopJiaMi != "")
                {
                    return mTopJiaMi;
                }
                return mBuilding.mTopJiaMi;
            }
            set { mTopJiaMi = value; }
        }

        internal string BotJiaMi
        {
            get
            {
                if (mBotJiaMi != "")
                {
                    return mBotJiaMi;
                }
                return mBuilding.mBotJiaMi;
            }
            set { mBotJiaMi = value; }
        }

        /// <summary>
        /// Zero means "inherit", and the setter stores the absolute value, so assigning 0 returns
        /// the floor to the building's cover.
        /// </summary>
        internal int GuJinBaoHu
        {
            get
            {
                if (mGuJinBaoHu != 0)
                {
                    return mGuJinBaoHu;
                }
                return mBuilding.mGuJinBaoHu;
            }
            set { mGuJinBaoHu = Math.Abs(value); }
        }

        internal int LaGouBaoHu
        {
            get
            {
                if (mLaGouBaoHu != 0)
                {
                    return mLaGouBaoHu;
                }
                return mBuilding.mLaGouBaoHu;
            }
            set { mLaGouBaoHu = Math.Abs(value); }
        }

        /// <summary>
        /// Read straight from the building, with no per-floor override.
        /// </summary>
        internal double Prec
        {
            get { return mBuilding.Prec; }
        }

        /// <summary>
        /// The building computes the length when the hook expression for the requested end is not
        /// set. Otherwise that expression is evaluated with jb.ZJ, the anchorage length and the lap
        /// length.
        /// </summary>
        internal int GetGouLen(Grand.JB_ZJ jb, bool fUp)
        {
            if (mTopGou == "" && fUp || mBotGou == "" && !fUp)
            {
                return mBuilding.GetGouLen(jb, fUp);
            }
            if (fUp)
            {
                return (int)Grand.Exp.Eval(mTopGou, false, new object[] { "", jb.ZJ, "", GetMaoGuLength(jb), "", GetLaLength(jb) });
            }
            return (int)Grand.Exp.Eval(mBotGou, false, new object[] { "", jb.ZJ, "", GetMaoGuLength(jb), "", GetLaLength(jb) });
        }

        /// <summary>
        /// The setter stores a value only when the floor already has an override or the value
        /// differs from the building's thickness. This keeps a matching value stored as 0, so it
        /// stays inherited.
        /// </summary>
        internal int Thick
        {
            get
            {
                if (mThick == 0)
                {
                    return mBuilding.Thick;
                }
                return mThick;
            }
            set
            {
                value = Math.Abs(value);
                if (mThick != 0 || value != mBuilding.Thick)
                {
                    mThick = value;
                }
            }
        }

        /// <summary>
        /// With no floor expression, the building's plain calculation is used unless both quake and
        /// concrete are overridden (note ||, not &amp;&amp;). When both are overridden, the
        /// building gets this floor's anchorage length.
        /// </summary>
        internal int GetJiChaJin(Grand.JB_ZJ jb)
        {
            if (mJiZhiMao == "")
            {
                if (mConcrete == 0 || mQuake == 0)
                {
                    return mBuilding.GetJiChaJin(jb);
                }
                return mBuilding.GetJiChaJin(jb, GetMaoGuLength(jb));
            }
            return (int)Grand.Exp.Eval(mJiZhiMao, false, new object[] { "", jb.ZJ, "", GetMaoGuLength(jb), "", GetLaLength(jb) });
        }

        /// <summary>
        /// Joint length by type: 0 means none, 1 and 2 take fixed lengths from the building view,
        /// and any other type is computed by the joint and rounded with the building's
        /// mChangDuRound step.
        /// </summary>
        internal int GetJieTouLen(FloorJieTou jietou, Grand.JB_ZJ jb)
        {
            int zj = (int)jb.ZJ;
            if (jietou.Type == 0)
            {
                return 0;
            }
            if (jietou.Type == 1)
            {
                return PillarForm.FloorGridView.DuiHanLength;
            }
            if (jietou.Type == 2)
            {
                return PillarForm.FloorGridView.TaoTongLength;
            }
            int round = PillarForm.FloorGridView.mChangDuRound;
            return PillarOper.Rounding.Round(jietou.GetJieTouLen(zj, GetMaoGuLength(jb), GetLaLength(jb)), round);
        }

        /// <summary>Row of this floor in the building's floor list (row 0 is the top floor); -1 when not listed.</summary>
        internal int FloorIndex
        {
            get
            {
                FloorGridView.FloorRow row = mBuilding == null ? null : mBuilding[this];
                return row == null ? -1 : row.Index;
            }
        }

        internal FloorEntitys Ents
        {
            get { return mEnts; }
            set { mEnts = value; }
        }

        /// <summary>
        /// Writes the name and height as two XML attributes through Utilty.WriteAttribute.
        /// </summary>
        internal void WriteDire(XmlNode node)
        {
            Utilty.WriteAttribute(node, "", mName);
            Utilty.WriteAttribute(node, "", (object)mHeight);
        }

        internal ushort Num
        {
            get { return mNum; }
            set { mNum = value; }
        }

        /// <summary>
        /// The name is passed through Utilty.InvalidFileName, and an empty result is ignored, so
        /// the previous name stays.
        /// </summary>
        public string Name
        {
            get { return mName; }
            set
            {
                value = Utilty.InvalidFileName(value);
                if (value == "")
                {
                    return;
                }
                mName = value;
            }
        }

        /// <summary>
        /// Absolute elevation of this floor's base: the building's base level plus the heights of
        /// every floor below.
        /// </summary>
        internal int Level
        {
            get { return mBuilding.Level + GetHeight(); }
        }

        /// <summary>
        /// Values outside 100..50000 are silently ignored, which keeps the ushort cast from
        /// wrapping.
        /// </summary>
        public int Height
        {
            get { return mHeight; }
            set
            {
                if (value < 100 || value > 50000)
                {
                    return;
                }
                mHeight = (ushort)value;
            }
        }

        public PillarFloor UpFloor
        {
            get { return mUpFloor; }
        }

        public PillarFloor DownFloor
        {
            get { return mDownFloor; }
        }

        /// <summary>
        /// Walks down the chain from the floor below. For a lower floor of 3000 × 2 above a bottom
        /// floor of 4000 × 1, the result is 6000 + 4000 = 10000.
        /// </summary>
        public int GetHeight()
        {
            int height = 0;
            if (mDownFloor != null)
            {
                mDownFloor.GetLevel(ref height);
            }
            return height;
        }

        /// <summary>
        /// Adds height times count for this floor, then recurses downward; a cycle in the down
        /// links would recurse without end.
        /// </summary>
        private void GetLevel(ref int h)
        {
            h = h + mHeight * mNum;
            if (mDownFloor != null)
            {
                mDownFloor.GetLevel(ref h);
            }
        }

        public void SetDownFloor(PillarFloor floor)
        {
            mDownFloor = floor;
        }

        public void SetUpFloor(PillarFloor floor)
        {
            mUpFloor = floor;
        }

        public void AddEntity(StickEntity ent)
        {
            mEnts.Add(ent);
        }

        /// <summary>
        /// Roofs are collected only on the top floor, where UpFloor is null. A roof is included
        /// when any vertex of the entity's shape falls inside the roof's plan bound.
        /// </summary>
        internal List<StickRoof> GetRoofs(StickEntity ent)
        {
            List<StickRoof> result = new List<StickRoof>();
            if (UpFloor == null)
            {
                List<StickRoof> roofs = Ents.Roofs;
                for (int i = 0; i < roofs.Count; i++)
                {
                    Grand.Bound2d bound = roofs[i].Bound;
                    for (int j = 0; j < ent.Shape.mVerts.Length; j++)
                    {
                        Grand.Point2d pt = ent.Shape.mVerts[j].MovePoint;
                        if (bound.Contain(pt))
                        {
                            result.Add(roofs[i]);
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a combined solid from the ground features whose plan bounds contain any vertex of
        /// the entity's shape. Returns null when none match.
        /// </summary>
        internal TestEntityNew GetDiXing(StickEntity ent, bool fBaoHu)
        {
            TestEntityNew result = null;
            List<DiXingBase> fruEnts = Ents.FruEnts;
            List<SolidData> solids = new List<SolidData>();
            for (int i = 0; i < fruEnts.Count; i++)
            {
                if (fruEnts[i] is ViewFrustrum)
                {
                    ViewFrustrum frustrum = fruEnts[i] as ViewFrustrum;
                    Grand.Bound2d bound = frustrum.GetBound();
                    for (int j = 0; j < ent.Shape.mVerts.Length; j++)
                    {
                        Grand.Point2d pt = ent.Shape.mVerts[j].MovePoint;
                        if (bound.Contain(pt))
                        {
                            // With fBaoHu set, the frustum is replaced by its offset model built
                            // with 50 before the solid is made.
                            if (fBaoHu)
                            {
                                frustrum = frustrum.GetBaoHuModel(50);
                            }
                            // The solid starts at the frustum's plan point and its mLevel
                            // elevation, and it carries the frustum's rotation point and angle.
                            Grand.Point3d origin = new Grand.Point3d(frustrum.mPoint.X, frustrum.mPoint.Y, (double)frustrum.mLevel);
                            SolidKen ken = new SolidKen(origin, frustrum.xWidth, frustrum.yWidth, frustrum.mLd, frustrum.mRd, frustrum.mBd, frustrum.mTd);
                            ken.mPointRo = frustrum.mPointRotate;
                            ken.mAngRo = frustrum.mAngRotate;
                            solids.Add(ken);
                            break;
                        }
                    }
                }
                else if (fruEnts[i] is PolygonStum)
                {
                    PolygonStum stum = fruEnts[i] as PolygonStum;
                    Grand.Bound2d bound = stum.GetBound();
                    for (int j = 0; j < ent.Shape.mVerts.Length; j++)
                    {
                        Grand.Point2d pt = ent.Shape.mVerts[j].MovePoint;
                        if (bound.Contain(pt))
                        {
                            // The stum is cast directly to SolidPolygon. Rotation is copied before
                            // the optional offset model, which uses -50, unlike the frustum's +50.
                            SolidPolygon polygon = (SolidPolygon)stum;
                            polygon.mPointRo = stum.mPointRotate;
                            polygon.mAngRo = stum.mAngRotate;
                            if (fBaoHu)
                            {
                                polygon = polygon.GetBaoHuModel(-50);
                            }
                            solids.Add(polygon);
                            break;
                        }
                    }
                }
            }
            // Returns null rather than an empty result when no feature matched.
            if (solids.Count > 0)
            {
                result = new TestEntityNew((IList<SolidData>)solids);
            }
            return result;
        }

        /// <summary>
        /// Only StickEntity members are drawn; other entity kinds are skipped.
        /// </summary>
        public void Draw(Snow.Geometry g)
        {
            for (int i = 0; i < mEnts.Count; i++)
            {
                if (mEnts[i] is StickEntity)
                {
                    ((StickEntity)mEnts[i]).Draw(g);
                }
            }
        }

        /// <summary>
        /// Writes format version 11, and the order below must match ReadFile field for field.
        /// </summary>
        internal void WriteFile(Snow.SnowFile f)
        {
            f.WriteByte((byte)11);
            f.WriteUInt16(mHeight);
            f.WriteText(mName, Encoding.UTF8);
            f.WriteUInt16(mNum);
            f.WriteInt32(mQuake);
            f.WriteInt32(mConcrete);
            // Thickness is written as text, so ReadFile parses it back with Grand.Text.Val.
            f.WriteText(mThick.ToString(), Encoding.UTF8);
            f.WriteText(mJiZhiMao, Encoding.UTF8);
            f.WriteText(mBotGou, Encoding.UTF8);
            f.WriteText(mTopGou, Encoding.UTF8);
            f.WriteText(mTopJiaMi, Encoding.UTF8);
            f.WriteText(mBotJiaMi, Encoding.UTF8);
            f.WriteInt32(mGuJinBaoHu);
            f.WriteInt32(mLaGouBaoHu);
            f.WriteInt32(mBeamHeight);
            f.WriteText(mZhiMaoChangDu, Encoding.UTF8);
            f.WriteBool(mLock);
            f.WriteBool(mOriginLocation);
            f.WriteBool(Newmode);
            // The joint count is stored in one byte, so more than 255 joints would not round-trip.
            f.WriteByte((byte)mJieTous.Count);
            for (int i = 0; i < mJieTous.Count; i++)
            {
                mJieTous[i].WriteFile(f);
            }
            mEnts.WriteFile(f);
            f.WriteInt32(mWallShapes.Count);
            foreach (KeyValuePair<string, WallListData> pair in mWallShapes)
            {
                f.WriteText(pair.Key, Encoding.UTF8);
                pair.Value.WriteFile(f);
            }
            // Only links passing both the IsUseless check and a non-zero GetState are saved, and
            // at most 255 of them, because the count is a single byte.
            List<LinkData> links = new List<LinkData>();
            foreach (KeyValuePair<byte, LinkData> pair in LinkDatas)
            {
                LinkData link = pair.Value;
                if (link.IsUseless() && link.GetState() != 0)
                {
                    links.Add(link);
                }
            }
            int count = links.Count > 255 ? 255 : links.Count;
            f.WriteByte((byte)count);
            for (int i = 0; i < count; i++)
            {
                links[i].WriteFile(f);
            }
        }

        /// <summary>
        /// Reads the layout written by WriteFile, gating each later field on the version byte. Text
        /// written before version 8 is decoded with Encoding.Default instead of UTF-8.
        /// </summary>
        internal void ReadFile(Snow.SnowFile f)
        {
            int version = f.ReadByte();
            // Goes through the Height property, so a stored value outside 100..50000 leaves the
            // previous height in place.
            Height = f.ReadUInt16();
            mName = f.ReadText(version < 8 ? Encoding.Default : Encoding.UTF8);
            mNum = f.ReadUInt16();
            mQuake = f.ReadInt32();
            mConcrete = f.ReadInt32();
            mThick = (int)Grand.Text.Val(f.ReadText(version < 8 ? Encoding.Default : Encoding.UTF8));
            if (version > 9)
            {
                mJiZhiMao = f.ReadText(Encoding.UTF8);
            }
            else
            {
                mJiZhiMao = "";
            }
            mBotGou = f.ReadText(version < 8 ? Encoding.Default : Encoding.UTF8);
            mTopGou = f.ReadText(version < 8 ? Encoding.Default : Encoding.UTF8);
            mTopJiaMi = f.ReadText(version < 8 ? Encoding.Default : Encoding.UTF8);
            mBotJiaMi = f.ReadText(version < 8 ? Encoding.Default : Encoding.UTF8);
            mGuJinBaoHu = f.ReadInt32();
            mLaGouBaoHu = f.ReadInt32();
            mBeamHeight = f.ReadInt32();
            // Before version 7, a stored beam height of 0 is mapped to the -1 "inherit" sentinel.
            if (version < 7 && mBeamHeight == 0)
            {
                mBeamHeight = -1;
            }
            mZhiMaoChangDu = f.ReadText(version < 8 ? Encoding.Default : Encoding.UTF8);
            mLock = f.ReadBool();
            if (version > 4)
            {
                mOriginLocation = f.ReadBool();
            }
            else
            {
                mOriginLocation = false;
            }
            if (version > 10)
            {
                Newmode = f.ReadBool();
            }
            else
            {
                Newmode = false;
            }
            int count = f.ReadByte();
            mJieTous = new FloorJieTou.List();
            FloorJieTou[] jieTous = new FloorJieTou[count];
            for (int i = 0; i < count; i++)
            {
                jieTous[i] = new FloorJieTou();
                jieTous[i].ReadFile(f);
            }
            // Joints are read into a fresh list, which replaces any joints already on the floor.
            mJieTous.SetJieTous(jieTous);
            mEnts.ReadFile(f);
            // Wall shapes are added to the existing dictionary without clearing it first, and
            // Dictionary.Add throws ArgumentException on a duplicate key.
            if (version > 5)
            {
                count = f.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string key = f.ReadText(Encoding.UTF8);
                    WallListData shape = new WallListData();
                    shape.ReadFile(f);
                    mWallShapes.Add(key, shape);
                }
            }
            // Unlike wall shapes, links are cleared before loading. A duplicate link ID in the
            // file throws from Dictionary.Add.
            if (version > 8)
            {
                LinkDatas.Clear();
                int linkCount = f.ReadByte();
                for (int i = 0; i < linkCount; i++)
                {
                    LinkData link = new LinkData(0);
                    link.ReadFile(f);
                    LinkDatas.Add(link.ID, link);
                }
            }
        }

        /// <summary>
        /// Searches every floor below this one for columns whose top lies within 50 of the entity's
        /// bottom, taken as its floor's Level plus mDisFloor. Those columns must also overlap its
        /// plan bound, where edges that only touch still count. Returns null, not an empty list,
        /// when nothing is found or no floors lie below.
        /// </summary>
        internal List<StickEntity> FindDownStickEnt(StickEntity ent)
        {
            List<StickEntity> result = new List<StickEntity>();
            List<PillarFloor> floors = mBuilding.GetFloorsBelowLev(Level);
            if (floors == null || floors.Count == 0)
            {
                return null;
            }
            Grand.Bound2d bound = ent.Bound;
            int bottom = ent.Floor.Level + ent.mDisFloor;
            for (int i = 0; i < floors.Count; i++)
            {
                PillarFloor floor = floors[i];
                List<StickEntity> sticks = floor.mEnts.GetStickEnts();
                for (int j = 0; j < sticks.Count; j++)
                {
                    StickEntity stick = sticks[j];
                    int top = stick.Floor.Level + stick.mDisFloor + stick.Height;
                    if (Math.Abs(bottom - top) <= 50)
                    {
                        Grand.Bound2d other = stick.Bound;
                        if (!(bound.X1 > other.X2) && !(bound.X2 < other.X1) && !(bound.Y1 > other.Y2) && !(bound.Y2 < other.Y1))
                        {
                            result.Add(sticks[j]);
                        }
                    }
                }
            }
            if (result.Count != 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Returns the first column on the floor directly above whose plan bound overlaps the
        /// entity's bound, with no height check, or null when there is none.
        /// </summary>
        internal StickEntity FindUpStickEntInArea(StickEntity ent)
        {
            if (UpFloor == null)
            {
                return null;
            }
            List<StickEntity> sticks = UpFloor.mEnts.GetStickEnts();
            Grand.Bound2d bound = ent.Bound;
            for (int i = 0; i < sticks.Count; i++)
            {
                StickEntity stick = sticks[i];
                Grand.Bound2d other = stick.Bound;
                if (!(bound.X1 > other.X2) && !(bound.X2 < other.X1) && !(bound.Y1 > other.Y2) && !(bound.Y2 < other.Y1))
                {
                    return sticks[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of FindDownStickEnt: the entity's top (Level + mDisFloor + Height) is compared
        /// with each higher column's bottom, using the same 50 tolerance and the same plan-overlap
        /// test.
        /// </summary>
        internal List<StickEntity> FindUpStickEnt(StickEntity ent)
        {
            List<StickEntity> result = new List<StickEntity>();
            List<PillarFloor> floors = mBuilding.GetFloorsAboveLev(Level);
            if (floors == null || floors.Count == 0)
            {
                return null;
            }
            Grand.Bound2d bound = ent.Bound;
            int top = ent.Floor.Level + ent.mDisFloor + ent.Height;
            for (int i = 0; i < floors.Count; i++)
            {
                PillarFloor floor = floors[i];
                List<StickEntity> sticks = floor.mEnts.GetStickEnts();
                for (int j = 0; j < sticks.Count; j++)
                {
                    StickEntity stick = sticks[j];
                    int bottom = stick.Floor.Level + stick.mDisFloor;
                    if (Math.Abs(bottom - top) <= 50)
                    {
                        Grand.Bound2d other = stick.Bound;
                        if (!(bound.X1 > other.X2) && !(bound.X2 < other.X1) && !(bound.Y1 > other.Y2) && !(bound.Y2 < other.Y1))
                        {
                            result.Add(sticks[j]);
                        }
                    }
                }
            }
            if (result.Count != 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Collects this floor's columns whose bounds overlap the entity's bound, including the
        /// entity itself if it belongs to this floor. Returns null when the list is empty.
        /// </summary>
        internal List<StickEntity> FindStickEntInFloor(StickEntity ent)
        {
            List<StickEntity> result = new List<StickEntity>();
            Grand.Bound2d bound = ent.Bound;
            List<StickEntity> sticks = mEnts.GetStickEnts();
            for (int i = 0; i < sticks.Count; i++)
            {
                StickEntity stick = sticks[i];
                Grand.Bound2d other = stick.Bound;
                if (!(bound.X1 > other.X2) && !(bound.X2 < other.X1) && !(bound.Y1 > other.Y2) && !(bound.Y2 < other.Y1))
                {
                    result.Add(sticks[i]);
                }
            }
            if (result.Count != 0)
            {
                return result;
            }
            return null;
        }
    }
}
