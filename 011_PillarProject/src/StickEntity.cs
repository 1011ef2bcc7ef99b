/*
 * Models one column placed on a floor: its insertion point, rotation and cross-section shape, plus
 * offsets that move its base and top away from the floor's own level and top. The longest side of
 * the shape and the clear height (Height minus beam height) feed GetTopJiaMi and GetBotJiaMi,
 * whose zone lengths drive the tie heights in GetGuJinZs2 and the 3D tie drawing. GetCurSteels
 * pairs each bar with the nearest bar of the columns below and sets its lengths and hooks from the
 * floor tables, then refreshes the packed mGuJinDis. WriteFiele and ReadFiele store the state
 * behind a version byte, and Draw prints the labels and red marks for the flags that ReOper tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Snow;
using Grand;
using System.Windows.Forms;

namespace PillarProject
{
    internal class StickEntity : Entity
    {
        string mName;
        string mBianHao;
        Point2d mPoint;
        double mAngRotate;
        Point2d mPtText;
        PillarFloor mFloor;
        StickShape m_Shape;
        /// <summary>
        /// Offset of the column base from the floor's Level. Level adds it to the floor level, and
        /// Level's setter and ReceiveInput store it relative to that level.
        /// </summary>
        internal int mDisFloor;
        /// <summary>
        /// Offset of the column top from the floor top. Height's setter changes only this field, so
        /// a new height keeps the base where it is.
        /// </summary>
        int mDisFloorTop;
        /// <summary>
        /// Subtracted from Height to give the clear height used by the zone lengths. The
        /// constructor sets it to 500.
        /// </summary>
        ushort mBeamHeight;
        /// <summary>
        /// While true, SetJaoJinZhiMao returns at once and leaves every bar unchanged.
        /// </summary>
        internal bool mLock = false;
        /// <summary>
        /// Holds two 16-bit halves. SetZhiShuiBanHeight writes the high half. SetGuJinDis and
        /// SetToDiXing write the low half, each keeping the other half with a 0xffff0000 mask.
        /// </summary>
        internal uint mGuJinDis;
        /// <summary>
        /// The constructor sets -1, and Draw prints the extra length row only when the value
        /// differs from -1.
        /// </summary>
        internal int mChaLength;
        internal bool fEdit;
        internal bool fChaJinChange;//是否编辑过插筋修改了插筋长度
        internal int fVertCountChange;//0-没修改 1-加密 -1-少密
        internal int fDiameterChange;//0-没修改 1-加大1% -1-减小1% -2-减1%且增密1%
        /// <summary>
        /// When bit 15 is set, the low 15 bits hold a stored bottom zone length that GetBotJiaMi
        /// returns without evaluating the floor's expression. mJiamiT does the same for
        /// GetTopJiaMi. Both read as 0 from files older than version 3.
        /// </summary>
        internal ushort mJiamiB;
        internal ushort mJiamiT;
        /// <summary>
        /// True when the column carries a mark of a later operation: edited, starters changed, bar
        /// count or diameter changed against the column below (the marks ClearBiaoJi clears).
        /// </summary>
        internal bool ReOper
        {
            get { return fEdit || fChaJinChange || fVertCountChange != 0 || fDiameterChange != 0; }
        }
        /// <summary>
        /// Cached bound. In this class it is only ever set to null (constructor and Transform), so
        /// Bound always falls through to GetBound.
        /// </summary>
        internal Bound2d? _Bound;
        /// <summary>
        /// Static, so one value is shared by every column. A value of 1 makes Draw call
        /// OutBook.DrawDwg and makes DrawSteels colour each bar by its index.
        /// </summary>
        internal static int DwgMode;

        /// <summary>
        /// Never null: when the cache is empty it computes a fresh bound from the shape, rotation
        /// and insertion point.
        /// </summary>
        internal Bound2d Bound
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!_Bound.HasValue)
                    return GetBound();
                return _Bound.Value;
            }
        }
        internal int DisFloorTop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mDisFloorTop; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mDisFloorTop = value; }
        }
        /// <summary>
        /// Reads m_Shape directly instead of the lazily created Shape, so the shape must already be
        /// set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsYangJao(VertSteel v)
        {
            return m_Shape.IsYangJao(v);
        }
        /// <summary>
        /// Column length is the floor height plus the top offset minus the base offset. For
        /// example, a floor height of 3000 with mDisFloor 100 and mDisFloorTop -200 gives 2700. The
        /// setter adds the difference to mDisFloorTop only, so the base level does not move.
        /// </summary>
        internal int Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mFloor.Height + mDisFloorTop - mDisFloor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                int dH = value - Height;
                mDisFloorTop += dH;
            }
        }
        internal double AngRotate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mAngRotate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mAngRotate = value; }
        }
        internal Point2d PtText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mPtText; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mPtText = value; }
        }
        /// <summary>
        /// The connection length is asked from the floor for this column's beam height.
        /// </summary>
        internal int LianJieDis
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mFloor.GetLianJieDis(mBeamHeight); }
        }
        /// <summary>
        /// The absolute base level. The setter stores only the difference from the floor level, so
        /// moving the floor later moves the column with it.
        /// </summary>
        [DisplayName("标高")]
        [Category("柱")]
        public int Level
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mFloor.Level + mDisFloor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mDisFloor = value - mFloor.Level; }
        }
        /// <summary>
        /// The setter trims the value, so a null value throws instead of being stored.
        /// </summary>
        [DisplayName("编号")]
        [Category("柱")]
        public string BianHao
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mBianHao; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mBianHao = value.Trim(); }
        }
        /// <summary>
        /// The setter's ushort conversion keeps only the low 16 bits in the default unchecked
        /// context. For example, 70000 is stored as 4464 and -1 as 65535.
        /// </summary>
        [Category("柱")]
        [DisplayName("梁高")]
        public int BeamHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mBeamHeight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mBeamHeight = (ushort)value; }
        }
        /// <summary>Bound in whole millimetres (numbering sorts columns by its corner).</summary>
        internal System.Drawing.Rectangle OuterRect
        {
            // Floors the minimum corner and ceils the maximum corner, so the integer rectangle
            // always covers the real bound. For example, X from 10.2 to 20.7 becomes 10 to 21.
            get
            {
                Bound2d b = Bound;
                return System.Drawing.Rectangle.FromLTRB((int)Math.Floor(b.X1), (int)Math.Floor(b.Y1), (int)Math.Ceiling(b.X2), (int)Math.Ceiling(b.Y2));
            }
        }
        /// <summary>
        /// The shape bound is taken for the current rotation and then shifted by the insertion
        /// point. This only translates, so the shape's Bound must already account for mAngRotate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Bound2d GetBound()
        {
            Bound2d bd = Shape.Bound(mAngRotate);
            bd.X1 = bd.X1 + mPoint.X;
            bd.Y1 = bd.Y1 + mPoint.Y;
            bd.X2 = bd.X2 + mPoint.X;
            bd.Y2 = bd.Y2 + mPoint.Y;
            return bd;
        }
        /// <summary>
        /// Creates an empty StickShape on first read, so callers of this property never see null.
        /// Members that read m_Shape directly do not get this fallback.
        /// </summary>
        [Browsable(false)]
        public StickShape Shape
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (m_Shape == null)
                    m_Shape = new StickShape();
                return m_Shape;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_Shape = value; }
        }
        [Browsable(false)]
        public Point2d Point
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mPoint; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mPoint = value; }
        }
        [Browsable(false)]
        internal string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mName = value.Trim(); }
        }
        [Browsable(false)]
        public PillarFloor Floor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mFloor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { mFloor = value; }
        }
        /// <summary>
        /// Equals the base level plus Height, which reduces to floor Level plus floor Height plus
        /// mDisFloorTop.
        /// </summary>
        internal int TopLevel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return mFloor.Level + mDisFloor + Height; }
        }
        /// <summary>
        /// Both neighbour lookups are delegated to the floor, which decides which columns above or
        /// below overlap this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<StickEntity> UpStickEnts()
        {
            return mFloor.FindUpStickEnt(this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<StickEntity> DownStickEnts()
        {
            return mFloor.FindDownStickEnt(this);
        }
        /// <summary>
        /// Builds one loop per side line in world coordinates (via zp). Any loop whose Area is
        /// positive is reversed, so every loop added has a non-positive area whatever its drawing
        /// direction. Returns null when the shape has no side lines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RegionH GetPolygon()
        {
            if (Shape.mLines == null || Shape.mLines.Length == 0)
                return null;
            RegionH region = new RegionH();
            for (int i = 0; i < Shape.mLines.Length; i++)
            {
                VertexF[] vts = Shape.mLines[i].Points;
                List<PolyPoint> pts = vts.Select(p => zp(p)).ToList();
                RegionH.EPoint ep = RegionH.EPoint.Create(pts);
                if (ep.Area() > 0)
                    ep = ep.ReverseE();
                region.EPS.Add(ep);
            }
            return region;
        }
        /// <summary>
        /// A null list and an empty list both count as having no column below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HasDownEnt()
        {
            List<StickEntity> dnEnts = DownStickEnts();
            return dnEnts != null && dnEnts.Count > 0;
        }
        /// <summary>
        /// Returns the longest single edge, truncated to int. This value is the hc variable in the
        /// zone-length expressions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetLongLength()
        {
            double max = double.MinValue;
            SideLine2[] lines = Shape.mLines;
            if (lines != null)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    // A two-point line is measured as the straight distance between its points,
                    // and any bulge on it is not looked at.
                    if (lines[i].Length == 2)
                    {
                        Point2d p1 = lines[i][0];
                        Point2d p2 = lines[i][1];
                        double d = (p1 - p2).Length();
                        if (d > max)
                            max = d;
                    }
                    else
                    {
                        for (int j = 0; j < lines[i].Length; j++)
                        {
                            // Closes the loop: the last vertex pairs with vertex 0.
                            int next = j == lines[i].Length - 1 ? 0 : j + 1;
                            Point2d p1 = lines[i][j];
                            double bulge = lines[i].GetBulge(j);
                            Point2d p2 = lines[i][next];
                            double len;
                            if (bulge == 0)
                            {
                                len = (p2 - p1).Length();
                            }
                            else
                            {
                                // Bulge b gives ang = 2·atan(b), radius chord / (2·sin ang), and
                                // arc length 2·ang·r. For b = 1 (a half circle) ang is π/2, r is
                                // chord/2, and the length is π·chord/2. A negative bulge flips the
                                // sign of both ang and r, so the length stays positive.
                                double ang = Math.Atan(bulge) * 2;
                                double chord = (p2 - p1).Length();
                                double r = chord / (2 * Math.Sin(ang));
                                len = ang * 2 * r;
                            }
                            if (len > max)
                                max = len;
                        }
                    }
                }
            }
            return (int)max;
        }
        /// <summary>
        /// True as soon as any bar reports a positive GetChaJin for this floor. False when the
        /// shape has no bars.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HasChaJin()
        {
            if (Shape.mVerts == null)
                return false;
            for (int i = 0; i < Shape.mVerts.Length; i++)
            {
                int chaj = Shape.mVerts[i].GetChaJin(Floor);
                if (chaj > 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Only checked when columns exist below. It is true once any bar's Move exceeds 10 in X or
        /// in Y (strictly greater). The loop reads m_Shape.mVerts directly, so the shape and its
        /// bars must exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool BotJieMianChange()
        {
            List<StickEntity> dnEnts = DownStickEnts();
            if (dnEnts == null || dnEnts.Count == 0)
                return false;
            for (int i = 0; i < m_Shape.mVerts.Length; i++)
            {
                VertSteel vt = m_Shape.mVerts[i];
                if (Math.Abs(vt.Move.X) > 10f || Math.Abs(vt.Move.Y) > 10f)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// With use true and bit 15 of mJiamiT set, the stored 15-bit value wins. Otherwise the
        /// floor's TopJiaMi expression is evaluated with hc = longest side and Hn = clear height,
        /// then clamped. For example, with Height 3000 and beam 500, Hn is 2500 and half is 1250: a
        /// result of 1400 gives 1250, 800 stays 800, and 450 gives 500. The half-height cap is
        /// tested first, so when Hn/2 is below 500 the cap wins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetTopJiaMi(bool use = true)
        {
            if (use && mJiamiT >> 15 > 0)
                return mJiamiT & 0x7fff;
            int longLen = GetLongLength();
            int clearHeight = Height - mBeamHeight;
            int len = (int)Grand.Exp.Eval(mFloor.TopJiaMi, false, "hc", longLen, "Hn", clearHeight);
            if (len > clearHeight / 2)
                return clearHeight / 2;
            if (len <= 500)
                return 500;
            return len;
        }
        /// <summary>
        /// Mirrors GetTopJiaMi using mJiamiB and the floor's BotJiaMi expression, with the same
        /// half-clear-height cap checked before the 500 floor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetBotJiaMi(bool use = true)
        {
            if (use && mJiamiB >> 15 > 0)
                return mJiamiB & 0x7fff;
            int longLen = GetLongLength();
            int clearHeight = Height - mBeamHeight;
            int len = (int)Grand.Exp.Eval(mFloor.BotJiaMi, false, "hc", longLen, "Hn", clearHeight);
            if (len > clearHeight / 2)
                return clearHeight / 2;
            if (len <= 500)
                return 500;
            return len;
        }
        /// <summary>
        /// Returns {start of the top zone, end of the bottom zone}, both measured from the base. If
        /// the zones overlap, both collapse to half the clear height. For example, with clear
        /// height 2500, top zone 1250 and bottom zone 1300, top becomes 1250 &lt; 1300, so both are
        /// set to 1250.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int[] GetTopBotJiaMi()
        {
            int top = Height - BeamHeight - GetTopJiaMi(true);
            int bot = GetBotJiaMi(true);
            if (top < bot)
            {
                int mid = (int)((Height - BeamHeight) / 2.0);
                top = bot = mid;
            }
            return new int[] { top, bot };
        }
        /// <summary>
        /// The number of positions from 0 to len at the given spacing, counting the start. Adding 1
        /// − Prec before truncating rounds up only when the remainder reaches Prec of a spacing.
        /// For example, with len 450, spacing 100 and Prec 0.4: 4.5 + 0.6 gives 5, and 5 + 1 gives
        /// 6.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int GetGuJinNum(double len, int jianju)
        {
            return (int)(len / jianju + (1 - mFloor.Prec)) + 1;
        }
        /// <summary>
        /// Counts the values in [start, end). It stops at the first value not below end, so ds must
        /// be in ascending order, and values below start are skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetCount(int start, int end, double[] ds)
        {
            int n = 0;
            for (int i = 0; i < ds.Length; i++)
            {
                if (ds[i] >= start)
                {
                    if (!(ds[i] < end))
                        break;
                    n++;
                }
            }
            return n;
        }
        /// <summary>
        /// For each bar with a positive ChaJin that is not IsYangJao, it records the bar and then,
        /// when the floor supplies a positive length (GetJiChaJin if dz, else GetZhiMaoLength),
        /// sets the ChaJin to DisBot plus that length and clears the WanGou length. Bars whose
        /// length is 0 are only recorded. step may be null to skip undo recording.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetJaoJinZhiMao(bool dz, RecordStep step)
        {
            if (mLock)
                return;
            PillarFloor floor = Floor;
            for (int i = 0; i < Shape.mVerts.Length; i++)
            {
                VertSteel vt = Shape.mVerts[i];
                int chaj = vt.GetChaJin(floor);
                if (chaj > 0 && !Shape.IsYangJao(vt))
                {
                    if (step != null)
                        vt.AddToRecord(step);
                    int len = dz ? floor.GetJiChaJin(vt.JB) : floor.GetZhiMaoLength(vt.JB);
                    if (len > 0)
                    {
                        vt.SetChaLen(floor, vt.DisBot + len);
                        vt.SetWanGouLen(0, false);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the tie heights measured from the column base, with each end 50 in from the
        /// column end. The result is sorted, and no two values are closer than 50.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal double[] GetGuJinZs2(JB_2ZJ_2JJ jb)
        {
            List<double> zs = new List<double>();
            // Uniform case: the first tie is at 50, steps are JJ1, and the last is clamped to
            // Height − 50. This uses the building's Prec, while GetGuJinNum uses the floor's.
            if (jb.JJ2 == 0)
            {
                int count = (int)((double)(Height - 100) / (double)jb.JJ1 + (1 - mFloor.Building.Prec)) + 1;
                double z = 50;
                double zMax = Height - 50;
                for (int i = 0; i < count; i++)
                {
                    if (z > zMax)
                        z = zMax;
                    zs.Add(z);
                    z += jb.JJ1;
                }
            }
            else
            {
                int bot = GetBotJiaMi(true);
                int top = GetTopJiaMi(true);
                // If the two zones plus the beam do not fit in the column, the same uniform layout
                // as the JJ2 == 0 case is returned early, skipping the later dedupe.
                if (bot + top + BeamHeight > Height)
                {
                    int count = (int)((double)(Height - 100) / (double)jb.JJ1 + (1 - mFloor.Building.Prec)) + 1;
                    double z1 = 50;
                    double zMax = Height - 50;
                    for (int i = 0; i < count; i++)
                    {
                        if (z1 > zMax)
                            z1 = zMax;
                        zs.Add(z1);
                        z1 += jb.JJ1;
                    }
                    return zs.ToArray();
                }
                // Bottom zone: ties rise from 50 at JJ1 up to the bottom zone length. GetGuJinNum
                // returns at least one for a non-negative length, which keeps zs non-empty for
                // botEnd.
                double z = 50;
                int botCount = GetGuJinNum(bot - 50, jb.JJ1);
                for (int i = 0; i < botCount; i++)
                {
                    zs.Add(z);
                    z += jb.JJ1;
                }
                double botEnd = zs[zs.Count - 1];
                // Top zone: ties fall from Height − 50 at JJ1 over the beam height plus the top
                // zone, so topEnd ends as the lowest top tie.
                z = Height - 50;
                int topCount = GetGuJinNum(mBeamHeight + top - 50, jb.JJ1);
                for (int i = 0; i < topCount; i++)
                {
                    zs.Add(z);
                    z -= jb.JJ1;
                }
                z = botEnd + jb.JJ2;
                double topEnd = zs[zs.Count - 1];
                // The middle ties start one JJ2 above botEnd. Subtracting Prec before truncating
                // drops a last tie that would land within Prec of a spacing of topEnd.
                int midCount = (int)((topEnd - botEnd) / jb.JJ2 - mFloor.Building.Prec);
                for (int i = 0; i < midCount; i++)
                {
                    zs.Add(z);
                    z += jb.JJ2;
                }
            }
            zs.Sort();
            List<double> result = new List<double>();
            // The lowest and highest heights are kept first, so the ends survive. Later values
            // within 50 of any kept value are dropped. For example, bottom ties 50..450 with a
            // middle tie at 460 lose the 460.
            if (zs.Count > 1)
            {
                result.Add(zs[0]);
                result.Add(zs[zs.Count - 1]);
            }
            for (int i = 0; i < zs.Count; i++)
            {
                bool near = false;
                for (int j = 0; j < result.Count; j++)
                {
                    if (Math.Abs(zs[i] - result[j]) < 50)
                    {
                        near = true;
                        break;
                    }
                }
                if (!near)
                    result.Add(zs[i]);
            }
            result.Sort();
            return result.ToArray();
        }
        /// <summary>
        /// New columns start with empty names, beam height 500, no stored length (-1), no cached
        /// bound, and a translucent cyan colour.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StickEntity()
        {
            mName = "";
            mBianHao = "";
            mBeamHeight = 500;
            mChaLength = -1;
            _Bound = null;
            this.Color = Color.FromArgb(100, 0, 255, 255);
        }
        /// <summary>
        /// The strings match the field names of this class. mDisFloorTop, mPtText, mLock and the
        /// edit flags are not added to the step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddToRecord(RecordStep step)
        {
            step.Add(this, "mAngRotate");
            step.Add(this, "mPoint");
            step.Add(this, "m_Shape");
            // Its callers record a column before they renumber it (SetBianHao), move its base
            // (ChangeJiDingLevel) or change its beam height (ChangeBeamHeight).
            step.Add(this, "mBianHao");
            step.Add(this, "mDisFloor");
            step.Add(this, "mBeamHeight");
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StickEntity Clone()
        {
            StickEntity ent = new StickEntity();
            ent.mName = this.mName;
            ent.BianHao = this.BianHao;
            ent.mPoint = this.mPoint;
            ent.mAngRotate = this.mAngRotate;
            ent.mPtText = this.mPtText;
            ent.mFloor = this.mFloor;
            ent.m_Shape = this.m_Shape.Clone();
            
            ent.mBeamHeight =this.mBeamHeight;
            ent.Shape.SetStickEntity(ent);
            ent.mDisFloor = this.mDisFloor;
            ent.mDisFloorTop = this.mDisFloorTop;
            ent.mGuJinDis = this.mGuJinDis;
            ent.Layer = this.Layer;
            ent.Color = this.Color;
            return ent;
        }
        /// <summary>Snow's copy, through the saved data, on this column's floor (which the data does not hold).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Entity Copy()
        {
            StickEntity ent = (StickEntity)base.Copy();
            ent.mFloor = this.mFloor;
            return ent;
        }
        /// <summary>
        /// The old bound corner, point and angle are captured before the point and angle are moved.
        /// The angle is rebuilt from the transformed direction vector, so a mirror or rotation in m
        /// changes mAngRotate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Transform(Matrax3d m)
        {
            _Bound = null;
            Bound2d bd = Shape.Bound(mAngRotate);
            Point2d pt = this.mPoint;
            double a1 = mAngRotate;
            mPoint = m * mPoint;
            Vector2d v2 = m * new Vector2d(mAngRotate);
            mAngRotate = v2.Angle();
            // m1 maps old local shape coordinates to world, and m2 maps world to the new local
            // frame (undo the new point, then the new angle). m3 is therefore whatever part of m
            // remains after the rigid move, for example a reflection, and is identity for a pure
            // rotation and translation.
            Matrax3d m1 = Matrax3d.CreateTranslated(new Vector3d(pt.X, pt.Y, 0)) * Matrax3d.CreateRotate(Vector3d.ZAxis, a1);
            Matrax3d m2 = Matrax3d.CreateRotate(Vector3d.ZAxis, -mAngRotate) * Matrax3d.CreateTranslated(new Vector3d(-Point.X, -Point.Y, 0));
            Matrax3d m3 = m2 * m * m1;
            // The text offset is kept relative to the shape bound's End corner, so the label
            // follows that corner after the shape changes.
            Vector2d v1 = mPtText - bd.End;
            m_Shape.TransForm((MatrixF)m3);
            Bound2d bb2 = Shape.Bound(mAngRotate);
            mPtText = bb2.End + v1;
        }
        /// <summary>
        /// Grip 0 is the insertion point. Grip 1 is the label, turned into world coordinates
        /// because mPtText is stored relative to mPoint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(this.mPoint, 0));
            Point2d pt = mPtText;
            pt.X = pt.X + Point.X;
            pt.Y = pt.Y + Point.Y;
            grips.Add(new Grip(pt, 1));
        }
        /// <summary>
        /// The grip's Data picks what moves. Moving grip 0 also carries the label, since mPtText is
        /// relative. Moving grip 1 moves only the label.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            int i = (int)g.Data;
            if (i == 0)
            {
                mPoint += offset;
            }
            else if (i == 1)
            {
                mPtText += offset;
            }
        }
        /// <summary>
        /// Writes version byte 5 after the base data. ReadFiele reads fields in exactly this order,
        /// so any new field must be appended at the end with a higher version byte.
        /// fVertCountChange and fDiameterChange are not written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteByte(5);
            f.WriteText(mName, Encoding.UTF8);
            f.WriteText(mBianHao, Encoding.UTF8);
            f.WritePoint2d(mPoint);
            f.WritePoint2d(mPtText);
            f.WriteDouble(mAngRotate);
            f.WriteUInt16(mBeamHeight);
            f.WriteInt32(mDisFloor);
            f.WriteInt32(mDisFloorTop);
            f.WriteUInt32(mGuJinDis);
            f.WriteBool(mLock);
            f.WriteInt32(mChaLength);
            f.WriteBool(fEdit);
            Shape.WriteFile(f);
            f.WriteUInt16(mJiamiB);
            f.WriteUInt16(mJiamiT);
            f.WriteBool(fChaJinChange);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // The version byte gates the reads. Below 4, text is decoded with Encoding.Default.
            // mChaLength needs more than 1, fEdit more than 0, the two zone words more than 2, and
            // fChaJinChange more than 4. Skipped fields keep their current values, except the zone
            // words and fChaJinChange, which are reset.
            int v = f.ReadByte();
            mName = f.ReadText(v < 4 ? Encoding.Default : Encoding.UTF8);
            mBianHao = f.ReadText(v < 4 ? Encoding.Default : Encoding.UTF8);
            this.mPoint = f.ReadPoint2d();
            mPtText = f.ReadPoint2d();
            mAngRotate = f.ReadDouble();
            mBeamHeight = f.ReadUInt16();
            mDisFloor = f.ReadInt32();
            mDisFloorTop = f.ReadInt32();
            mGuJinDis = f.ReadUInt32();
            mLock = f.ReadBool();
            if (v > 1)
                this.mChaLength = f.ReadInt32();
            if (v > 0)
                fEdit = f.ReadBool();
            // The shape reads its own block and receives this column, at the point where
            // WriteFiele wrote it between fEdit and mJiamiB.
            Shape.ReadFile(this, f);
            mJiamiB = mJiamiT = 0;
            if (v > 2)
            {
                mJiamiB = f.ReadUInt16();
                mJiamiT = f.ReadUInt16();
            }
            fChaJinChange = false;
            if (v > 4)
                fChaJinChange = f.ReadBool();
        }
        #region 以下函数与绘图相关
        int TextHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Floor.Building.mTextHeight; }
        }
        /// <summary>
        /// Simpler variant of Draw: the name and the other label at the same offsets, the side
        /// lines in cyan, and a circle of radius 20 at each bar point. It draws no level, beam or
        /// flag marks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Draw2(Geometry g)
        {
            g.SetColor(Color.Magenta);
            Point2d pt = mPtText;
            pt.X = pt.X + Point.X;
            pt.Y = pt.Y + Point.Y;
            Point2d ptinset;
            g.EditText(0);
            if (g.CanSetLayer())
                g.SetLayer("Stick");
            g.DrawString(Name, pt.To3d(), 2 * TextHeight, 0, 0.7);
            if (g.CanSetLayer())
                g.SetLayer(Layer);
            if (mBianHao != "")
            {
                ptinset = new Point2d(pt.X + 300, pt.Y + 300);
                g.SetLayer("Stick");
                g.DrawString(mBianHao, ptinset.To3d(), 400, 0, 0.7);
                g.SetLayer(Layer);
            }
            g.SetLayer("Stick");
            if (g.CanSetLayer())
                g.SetLayer("sdsdsad");
            if (Shape.mLines != null)
            {
                g.SetColor(Color.FromArgb(0, 255, 255));
                for (int i = 0; i < Shape.mLines.Length; i++)
                {
                    Shape.mLines[i].Draw(g);
                }
            }
            if (g.CanSetLayer())
                g.SetLayer("slst");
            VertSteel[] verts = Shape.mVerts;
            if (verts != null)
            {
                for (int i = 0; i < verts.Length; i++)
                {
                    Point2d pt2 = new Point2d(verts[i].Point.X, verts[i].Point.Y);
                    g.DrawCircle(pt2.To3d(), 20);
                }
            }
        }
        /// <summary>
        /// Lays out label rows below the text point at 1.2, 2.4, 3.6 and 4.8 TextHeight, then draws
        /// the red flag marks and the bars. The text point is mPtText shifted by the insertion
        /// point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            g.SetColor(Color.Magenta);

            Point2d pt = mPtText;
            pt.X = pt.X + Point.X;
            pt.Y = pt.Y + Point.Y;
            Point2d ptinset;
            g.EditText(0);
            if (g.CanSetLayer())
                g.SetLayer("Stick");
            g.DrawString(Name, pt.To3d(), 2 * TextHeight, 0, 0.7);
            if (g.CanSetLayer())
                g.SetLayer(Layer);
            if (mBianHao != "")
            {
                ptinset = new Point2d(pt.X + 300, pt.Y + 300);
                if (g.CanSetLayer())
                    g.SetLayer("Stick");
                g.DrawString(mBianHao, ptinset.To3d(), 400, 0, 0.7);
                if (g.CanSetLayer())
                    g.SetLayer(Layer);
            }
            if (mFloor != null)
            {
                if (g.CanSetLayer())
                    g.SetLayer("Stick");
                Point2d InsText = pt - Vector2d.YAxis * 1.2 * TextHeight + Vector2d.XAxis * 2 * TextHeight;
                g.DrawString("标高:", InsText.To3d(), TextHeight, 0, 0.7, 2);
                string str2 = "";
                // Both offsets at 0 print a single automatic word. Otherwise each side prints its
                // default word for 0, or the offset in metres (mm / 1000) through
                // Utilty.FormatDouble2String. For example, mDisFloor 150 prints "+ " followed by
                // 0.15 formatted.
                if (mDisFloor == 0 && mDisFloorTop == 0)
                    str2 = "自动";
                else
                {
                    if (mDisFloor == 0)
                        str2 += "默认";
                    else if (mDisFloor > 0)
                        str2 += "+ " + Utilty.FormatDouble2String(mDisFloor / 1000.0);
                    else
                        str2 += Utilty.FormatDouble2String(mDisFloor / 1000.0);
                    str2 += " ~ ";
                    if (mDisFloorTop == 0)
                        str2 += "默认";
                    else if (mDisFloorTop > 0)
                        str2 += "+ " + Utilty.FormatDouble2String(mDisFloorTop / 1000.0);
                    else
                        str2 += " - " + Utilty.FormatDouble2String(mDisFloorTop / 1000.0);
                }
                g.DrawString(str2, InsText.To3d(), TextHeight, 0, 0.7);

                if (g.CanSetLayer())
                    g.SetLayer("Stick");
                InsText = pt - Vector2d.YAxis * 2.4 * TextHeight + Vector2d.XAxis * 2 * TextHeight;//梁
                g.DrawString("梁高:", InsText.To3d(), TextHeight, 0, 0.7, 2);
                g.EditText(3);
                g.DrawString("" + BeamHeight, InsText.To3d(), TextHeight, 0, 0.7);
            }
            if (g.CanSetLayer())
                g.SetLayer("Stick");
            // The shape's JB text is printed on the third row. When mChaLength is set, pt5 moves
            // to the fourth row, and the OutBook output for DwgMode 1 starts from whichever row
            // pt5 ends on.
            Point2d pt5 = pt - Vector2d.YAxis * 3.6 * TextHeight;//插筋
            g.EditText(2);
            g.DrawString(Shape.mJB.RepString, pt5.To3d(), TextHeight, 0, 0.7);

            if (g.CanSetLayer())
                g.SetLayer("Stick");
            if (mChaLength != -1)
            {
                pt5 = pt - Vector2d.YAxis * 4.8 * TextHeight;
                g.DrawString("插筋长度: " + mChaLength, pt5.To3d(), TextHeight, 0, 0.7);
            }
            if (DwgMode == 1)
            {
                OutBook ob = new OutBook();
                ob.DrawDwg(g, this, pt5);
            }
            g.SetColor(Color.Red);
            // The marks are centred on the bound's midpoint, with r equal to 1.5 times the larger
            // bound side. Each flag that ReOper tests has its own red mark.
            Point2d pt01 = Bound.MPoint;
            double r = Math.Max(Bound.Y2 - Bound.Y1, Bound.X2 - Bound.X1) / 2 * 3;
            g.SetMode(GMode.NoPaperSpace);
            // fEdit draws a hexagon of radius r.
            if (fEdit)
            {
                Point2d[] pts5 = new Point2d[6];
                pts5[0] = pt01 + Vector2d.XAxis * r;
                pts5[1] = pt01 + new Vector2d(Math.PI / 3) * r;
                pts5[2] = pt01 + new Vector2d(Math.PI * 2 / 3) * r;

                pts5[3] = pt01 + new Vector2d(Math.PI) * r;
                pts5[4] = pt01 + new Vector2d(Math.PI * 4 / 3) * r;
                pts5[5] = pt01 + new Vector2d(Math.PI * 5 / 3) * r;
                g.DrawPolyline(pts5, true);
            }
            // A pentagon of half-width 0.6·r: pointing down for -1, pointing up for 1, and pointed
            // at both top and bottom for -2.
            if (fDiameterChange == -1)
            {
                double r1 = r * 0.6;
                Point2d[] pts1 = new Point2d[5];
                pts1[0] = new Point2d(pt01.X + r1, pt01.Y + r1);
                pts1[1] = new Point2d(pts1[0].X, pt01.Y - 0.2 * r1);
                pts1[2] = new Point2d(pt01.X, pt01.Y - 1.3 * r1);
                pts1[3] = new Point2d(pt01.X - r1, pts1[1].Y);
                pts1[4] = new Point2d(pts1[3].X, pts1[0].Y);
                g.DrawPolyline(pts1, true);
            }
            else if (fDiameterChange == 1)
            {
                double r1 = r * 0.6;
                Point2d[] pts1 = new Point2d[5];
                pts1[0] = new Point2d(pt01.X - r1, pt01.Y - r1);
                pts1[1] = new Point2d(pts1[0].X, pt01.Y + 0.2 * r1);
                pts1[2] = new Point2d(pt01.X, pt01.Y + 1.3 * r1);
                pts1[3] = new Point2d(pts1[0].X + 2 * r1, pts1[1].Y);
                pts1[4] = new Point2d(pts1[3].X, pts1[0].Y);
                g.DrawPolyline(pts1, true);
            }
            else if (fDiameterChange == -2)
            {
                double r1 = r * 0.6;
                Point2d[] pts1 = new Point2d[6];
                pts1[0] = new Point2d(pt01.X - r1, pt01.Y - 0.6 * r1);
                pts1[1] = new Point2d(pts1[0].X, pt01.Y + 0.2 * r1);
                pts1[2] = new Point2d(pt01.X, pt01.Y + 1.3 * r1);
                pts1[3] = new Point2d(pts1[0].X + 2 * r1, pts1[1].Y);
                pts1[4] = new Point2d(pts1[3].X, pts1[0].Y);
                pts1[5] = new Point2d(pts1[2].X, pt01.Y - 1.5 * r1);
                g.DrawPolyline(pts1, true);
            }
            // A triangle of radius r, with its apex up for 1 and down for -1.
            if (fVertCountChange == 1)
            {
                Point2d pt1 = pt01 + Vector2d.YAxis * 0.8 * r;
                Point2d pt2 = pt01 + new Vector2d(Math.PI * 7 / 6) * r;
                Point2d pt3 = pt01 + new Vector2d(-Math.PI / 6) * r;
                g.DrawLine(pt1, pt2);
                g.DrawLine(pt2, pt3);
                g.DrawLine(pt3, pt1);
            }
            else if (fVertCountChange == -1)
            {
                Point2d pt1 = pt01 - Vector2d.YAxis * 0.8 * r;
                Point2d pt2 = pt01 + new Vector2d(Math.PI * 5 / 6) * r;
                Point2d pt3 = pt01 + new Vector2d(Math.PI / 6) * r;
                g.DrawLine(pt1, pt2);
                g.DrawLine(pt2, pt3);
                g.DrawLine(pt3, pt1);
            }
            // fChaJinChange draws a square with half-side 0.5·r.
            if (fChaJinChange)
            {
                double r1 = r * 0.5;
                Point2d[] pts1 = new Point2d[4];
                pts1[0] = new Point2d(pt01.X - r1, pt01.Y - r1);
                pts1[1] = new Point2d(pts1[0].X, pt01.Y + r1);
                pts1[2] = new Point2d(pt01.X + r1, pts1[1].Y);
                pts1[3] = new Point2d(pts1[2].X, pts1[0].Y);
                g.DrawPolyline(pts1, true);
            }
            g.SetMode(GMode.NoPaperSpace);
            DrawSteels(g);
        }
        /// <summary>
        /// Draws the side lines in cyan, then every bar. With DwgMode 1, bar i gets red component i
        /// + 1, so each bar has a distinct colour from 1 upward. Otherwise IsGao bars are grey and
        /// the rest white.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DrawSteels(Geometry g)
        {
            if (g.CanSetLayer())
                g.SetLayer("slsts");
            if (Shape.mLines != null)
            {
                g.SetColor(Color.FromArgb(0, 255, 255));
                for (int i = 0; i < Shape.mLines.Length; i++)
                {
                    Shape.mLines[i].Draw(g);
                }
            }
            if (g.CanSetLayer())
                g.SetLayer("slst");
            VertSteel[] verts = Shape.mVerts;
            Color clr = Color.FromArgb(112, 128, 144);
            if (verts != null)
            {
                if (DwgMode == 1)
                {
                    for (int i = 0; i < verts.Length; i++)
                    {
                        verts[i].Draw(g, Color.FromArgb(i + 1, 0, 0));
                    }
                }
                else
                {
                    for (int i = 0; i < verts.Length; i++)
                    {
                        verts[i].Draw(g, verts[i].IsGao ? clr : Color.White);
                    }
                }
            }
        }
        #endregion
        #region 编辑相关
        /// <summary>
        /// Opens the edit form before the base handling runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            StickEditForm.ShowForm(this);
            return base.DoubleClickEdit(e);
        }
        /// <summary>
        /// data selects the field: 0 name, 1 level or height, 2 JB text, 3 beam height. The method
        /// returns true in every branch, including a rejected range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool ReceiveInput(string txt, object data)
        {
            int i = (int)data;
            if (i == 0)
            {
                Name = txt;
            }
            else if (i == 1)
            {
                // "a~b" gives absolute base and top levels. For example, "0~3000" on a floor at
                // level 0 with height 2900 sets mDisFloor 0 and mDisFloorTop 100. A top below the
                // base is ignored, and text after a second '~' is not read.
                if (txt.Contains("~"))
                {
                    string[] ss = txt.Split('~');
                    int d1 = Utilty.GetIntFromString(ss[0], mFloor.Building);
                    int d2 = Utilty.GetIntFromString(ss[1], mFloor.Building);
                    int h1 = d2 - d1;
                    if (h1 < 0)
                        return true;
                    mDisFloor = d1 - Floor.Level;
                    mDisFloorTop = d2 - Floor.Level - Floor.Height;
                }
                else
                {
                    // A single value is taken as the new column length, and the difference is
                    // added to the top offset only.
                    int dH = Utilty.StringToIntMM(txt) - Height;
                    mDisFloorTop += dH;
                    return true;
                }
            }
            else if (i == 2)
            {
                // Shape.mJB changes only when JB_2ZJ_2JJ_BTE.Extract finds a value in the text.
                string s = JB.Replace(txt, true);
                var jb2 = JB_2ZJ_2JJ_BTE.Extract(ref s, false);
                if (jb2 != null)
                    Shape.mJB = jb2.Value;
            }
            else if (i == 3)
            {
                BeamHeight = (int)Grand.Text.Val(txt);
            }
            return true;
        }
        /// <summary>
        /// Runs only when there is no matched lower bar or that bar reports WanGou. With fJiao set,
        /// an IsJao bar gets len + chaLen. A bar whose zhimao exceeds chaLen is left alone. Any
        /// other bar gets len + zhimao with bit 28 set on top, and its BotGou becomes 1 &lt;&lt;
        /// 14. Without fJiao, the bar gets len + chaLen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetSteelChaLen(VertSteel steel, bool fJiao, int len, int chaLen, int zhimao, VertSteel selSteel)
        {
            //如果已是交接面,则不应该再因为钢筋长要求而修改插筋
            if (selSteel == null || (selSteel != null && selSteel.GetWanGou(selSteel.GetStickEntity().Floor, true)))
                if (fJiao)
                {
                    if (steel.IsJao)
                    {
                        steel.SetChaLenFloor(len + chaLen);
                        return;
                    }
                    if (zhimao > chaLen)
                        return;
                    int cl = 0x10000000 + len + zhimao;
                    steel.SetChaLenFloor(cl);
                    steel.BotGou = 1 << 14;// 0x4000;
                }
                else
                    steel.SetChaLenFloor(len + chaLen);
        }
        /// <summary>
        /// Sets each bar's joint, ChaJin, hooks and ends from the floor tables, matching it against
        /// the bars of the columns below. It returns early when this shape has no bars. The shape
        /// is first brought to the IsLeftBotGao arrangement so that IsGao reads consistently below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void GetCurSteels(List<StickEntity> dnEnts, bool fChangUp, bool fChangDuan,
            bool fJiao, bool fQiShiChang, bool fCopy, bool fOtherSet, bool setTop)
        {
            if (!Shape.IsLeftBotGao())
                Shape.ChangeLongShort();
            VertSteel[] steels = Shape.mVerts;
            bool fInputTopLen = true;
            //===============寻找相应的下部钢筋===============
            if (steels == null)
                return;
            List<SelSteel> dnSteels = new List<SelSteel>();
            // Every bar of every column below is wrapped so that a match can be marked through
            // fSelect.
            if (dnEnts != null && dnEnts.Count > 0)
            {
                for (int j = 0; j < dnEnts.Count; j++)
                    dnSteels.AddRange(dnEnts[j].Shape.mVerts.Select(p => new SelSteel(p, false, dnEnts[j])).ToArray());
            }
            if (dnEnts != null)
                SetChongLian(dnEnts, Floor.Building.mLianJieDis, false);
            //===============由于上下柱不一定是相同的集合信息,因些需要选出一个接近的钢筋==============
            for (int i = 0; i < steels.Length; i++)
            {
                SelSteel selSteel = null;
                VertSteel selDnSteel = null;
                StickEntity selDnEnt = null;
                // Only lower bars within 5 of this bar's MovePoint can match. Because the test is
                // <=, the last candidate at the closest distance wins a tie.
                double dMax = 5;//设一个足够大的值
                for (int j = 0; j < dnSteels.Count; j++)
                {
                    Point2d v1 = steels[i].MovePoint;
                    Point2d v2 = dnSteels[j].mSteel.Point;
                    double d = (v1 - v2).Length();
                    if (d <= dMax)
                    {
                        selSteel = dnSteels[j];
                        dMax = d;
                    }
                }
                if (selSteel != null)//找到了
                {
                    selDnSteel = selSteel.mSteel;
                    selDnEnt = selSteel.mEnt;
                    selSteel.fSelect = true;
                }
                else if (fCopy)//没有找到应该是-1,但必须要求同正常拷贝的顺序一致,因此只删除多余的了
                    continue;
                int bl = mFloor.Level + mDisFloor;
                FloorJieTou jt = PillarForm.FloorGridView.GetJieTou(bl, steels[i].JB);
                // Joint type and length text are copied only when CreateVersion > 0. Types above 2
                // fall back to the grid's mDaJieLength when the joint's own text is empty.
                if (PillarForm.CreateVersion > 0)
                {
                    steels[i].mJieTou.mType = jt.Type;
                    if (jt.Type > 2)
                        steels[i].mJieTou.mLenTxt = jt.mLenTxt != "" ? jt.mLenTxt : PillarForm.FloorGridView.mDaJieLength;
                }
                int zhuangHigh = (int)Grand.Exp.Eval(jt.mHighLength, false, (object[])null);
                int zhuangLow = (int)Grand.Exp.Eval(jt.mLowLength, false, (object[])null);

                // When fQiShiChang is false, the high and low joint lengths swap, and the top
                // lengths below swap in the same way.
                if (!fQiShiChang)
                {
                    int s = zhuangHigh;
                    zhuangHigh = zhuangLow;
                    zhuangLow = s;
                }
                int zhuang = 0, chaLen = 0, topLen = 0;
                // fInputTopLen is always true in this method, so IsGao bars take the high joint
                // length and the others the low one.
                if ((steels[i].IsGao && fInputTopLen) || (!steels[i].IsGao && !fInputTopLen))
                    zhuang = zhuangHigh;
                else
                    zhuang = zhuangLow;
                int topLevel = mFloor.Level + mDisFloor + Height;
                int[] zhuangLens = PillarForm.FloorGridView.GetZhuangLength(topLevel, steels[i].JB);
                int chaLenShangBu;
                int chaLenXiaBu;
                chaLenShangBu = zhuangLens[0];
                chaLenXiaBu = zhuangLens[1];

                if (!fQiShiChang)
                {
                    int s = chaLenShangBu;
                    chaLenShangBu = chaLenXiaBu;
                    chaLenXiaBu = s;
                }
                if ((!steels[i].IsGao && fChangDuan != false) || (steels[i].IsGao && !fChangDuan))
                {
                    if (fInputTopLen)
                        topLen = chaLenXiaBu;
                    else
                        topLen = chaLenShangBu;
                }
                else
                {
                    if (fInputTopLen)
                        topLen = chaLenShangBu;
                    else
                        topLen = chaLenXiaBu;
                }
                //默认插筋为板厚
                chaLen = Floor.Thick;
                //取出钢筋最小的柱子插筋长度
                int zhimao = Floor.GetZhiMaoLength(steels[i].JB);
                //如果有下面柱子或者下层不采用新模式时,使用最小的计算
                if ((dnEnts != null && dnEnts.Count > 0) || Floor.DownFloor != null && !Floor.Newmode)
                    chaLen = zhimao;
                if (selDnSteel != null)
                {
                    // A matched lower bar without a WanGou length is joined end to end. ttt is the
                    // lower bar's absolute top minus this bar's joint level.
                    bool wnNot = Math.Abs(selDnSteel.GetWanGouLen(selDnSteel.GetStickEntity().Floor, true)) > 0;
                    if (!wnNot)
                    {
                        int h = selDnEnt.Floor.Level + selDnEnt.mDisFloor + selDnSteel.DisBot + selDnSteel.GetLength(selDnEnt);
                        int main = Floor.Level + mDisFloor + zhuang;
                        int ttt = h - main;
                        // fChangUp lifts this bar's joint by ttt to meet the lower bar. Otherwise
                        // the lower bar is shortened by ttt: through DisBot and its ChaJin when
                        // its length is 0, or else through DisTop. Either way this bar's WanGou
                        // and ChaJin are cleared, since it starts at the joint.
                        if (fChangUp)
                            zhuang += ttt;
                        else
                        {
                            if (selDnSteel.GetLength(selDnSteel.GetStickEntity()) == 0)
                            {
                                selDnSteel.DisBot -= ttt;
                                int cv = selDnSteel.GetChaJin(selDnSteel.GetStickEntity().Floor);
                                cv -= ttt;
                                selDnSteel.SetChaLen(selDnSteel.GetStickEntity().Floor, cv);
                            }
                            else
                                selDnSteel.DisTop -= ttt;
                        }
                        steels[i].SetWanGouLen(0, false);
                        steels[i].SetChaLen(Floor, 0);
                    }
                    else
                        SetSteelChaLen(steels[i], fJiao, zhuang, chaLen, zhimao, selDnSteel);
                }
                else
                    SetSteelChaLen(steels[i], fJiao, zhuang, chaLen, zhimao, selDnSteel);
                // With setTop false, the bar's current DisTop is passed back unchanged.
                steels[i].SetDis(zhuang, setTop ? topLen : steels[i].DisTop);
                // On the top floor the bar stops mZhuDingBaoHu below the column top and gets a
                // hooked TopGou. Elsewhere only bit 14 is set.
                if (Floor.UpFloor == null)
                {
                    steels[i].DisTop = -PillarForm.FloorGridView.mZhuDingBaoHu;
                    steels[i].TopGou = (1 << 14) + Floor.GetGouLen(steels[i].JB, true);
                }
                else
                    steels[i].TopGou = 0x4000;
                // A bottom hook is only worked out with no lower floor, or with no columns below
                // in Newmode. Otherwise BotGou is plain 1 << 14.
                if (Floor.DownFloor == null || ((dnEnts == null || dnEnts.Count == 0) && Floor.Newmode == true))
                {
                    if (fJiao && !steels[i].IsJao)
                        steels[i].BotGou = (1 << 14);// 0x4000;
                    else
                    {
                        int? bot = null;
                        if (Floor.DownFloor != null)
                            bot = Floor.GetGouLen(steels[i].JB, false);
                        else if (PillarForm.CreateVersion > 0)
                            bot = Floor.FindBotGou(steels[i].JB);
                        else
                            bot = SearchJieTou.FindBotGou(Floor.Level + mDisFloor + (Floor.DownFloor == null ? 1 : steels[i].DisBot), steels[i].JB);
                        // A looked-up value above zero is added to 1 << 14, any other value to 1
                        // << 15. A null result falls back to the floor's bottom hook length.
                        if (bot != null)
                        {
                            if (bot.Value > 0)
                                steels[i].BotGou = (1 << 14) + bot.Value;
                            else
                                steels[i].BotGou = (1 << 15) + bot.Value; //0xC000; 
                        }
                        else
                            steels[i].BotGou = (1 << 14) + Floor.GetGouLen(steels[i].JB, false);
                      
                    }
                }
                else
                {
                    steels[i].BotGou = (1 << 14);
                }
                // With a lower floor, no Newmode and no columns below, the ChaJin is the joint
                // length plus chaLen. In every other case the value just set is read back and
                // written again if positive.
                if (Floor.DownFloor != null && !Floor.Newmode && (dnEnts == null || dnEnts.Count == 0))
                {
                    chaLen = zhuang + chaLen;
                }
                else
                {
                    chaLen = steels[i].GetChaJin(Floor);
                }
                if (chaLen > 0)
                    steels[i].SetChaLen(Floor, chaLen);
            }
            // Runs once after all bars, so the stored low half reflects their final ChaJin values.
            SetGuJinDis(false, (dnEnts != null && dnEnts.Count > 0));
            // The two OtherSetControl switches apply to every bar, and only when fOtherSet is
            // passed.
            if (fOtherSet && Shape.mVerts != null)
            {
                VertSteel[] vts = Shape.mVerts;
                if (OtherSetControl.fChaJinDaoDing)
                    for (int i = 0; i < vts.Length; i++)
                        vts[i].SetChaJinDaoDing(dnEnts);
                if (OtherSetControl.fFengDing)
                    for (int i = 0; i < vts.Length; i++)
                        vts[i].SetFengDing(-PillarForm.FloorGridView.mZhuDingBaoHu,
                            Floor.TopGou, false);
            }
            return;
        }
        /// <summary>
        /// The low half becomes the largest ChaJin minus DisBot over all bars. Values up to 100,
        /// and negatives since n starts at 0, store as 0. For example, ChaJin 800 with DisBot 50
        /// stores 750. With columns below, the low half is simply cleared. fChange keeps a low half
        /// that is already 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetGuJinDis(bool fChange, bool fHasDn)
        {
            if (fHasDn)
            {
                mGuJinDis &= 0xffff0000;
                return;
            }
            if (fChange && (mGuJinDis & 0xffff) == 0)
                return;
            int n = 0;
            if (Shape.mVerts == null)
                return;
            for (int i = 0; i < Shape.mVerts.Length; i++)
            {
                VertSteel vt = Shape.mVerts[i];
                int l = vt.GetChaJin(vt.GetStickEntity().Floor) - vt.DisBot;
                if (l > n)
                    n = l;
            }
            if (n <= 100)
                n = 0;
            mGuJinDis = (mGuJinDis & 0xffff0000) + (uint)n;
        }
        /// <summary>
        /// Sets the cap on each bar from the outlines of the columns above. Each column's outlines
        /// are built in world coordinates by rotating with that column's angle and then adding its
        /// point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetFeng(bool fNoLink, bool fNeiZhiMao, bool fFeiJiaoZhiMao, string wangou, int baohu, RecordStep step)
        {
            if (Shape.mVerts == null)
                return;
            var upEnts = UpStickEnts();
            List<Point2d[]> lst = new List<Point2d[]>();
            if (upEnts != null)
                for (int i = 0; i < upEnts.Count; i++)
                {
                    StickEntity st = upEnts[i];
                    Matrax3d m = Matrax3d.CreateRotate(Vector3d.ZAxis, st.AngRotate);
                    for (int j = 0; j < st.Shape.mLines.Length; j++)
                    {
                        List<Point2d> pts = new List<Point2d>();
                        Vector2d vv = new Vector2d(st.mPoint.X, st.mPoint.Y);
                        for (int k = 0; k < st.Shape.mLines[j].Length; k++)
                        {
                            pts.Add(m * st.Shape.mLines[j][k] + vv);
                        }
                        lst.Add(pts.ToArray());
                    }
                }
            for (int i = 0; i < Shape.mVerts.Length; i++)  
            {
                VertSteel st = Shape.mVerts[i].GetUpSteel(upEnts, 5);
                int sd = Shape.mVerts[i].GetWanGouLen(Floor, true);
                // With fNoLink set, a bar is skipped when it links to an upper bar (within 5) and
                // has no WanGou length. Every bar that is handled is recorded and sets fEdit.
                if (!fNoLink || st == null || sd != 0)
                {
                    Shape.mVerts[i].AddToRecord(step);
                    fEdit = true;
                    //用于把外部钢筋封顶
                    int r = Utilty.PointInPolygon(Shape.mVerts[i].Point, lst);
                    // A bar whose point gets -1 from Utilty.PointInPolygon against the upper
                    // outlines is capped with SetFengDing at -baohu. Other bars go through
                    // SetFeng.
                    if (r == -1)
                    {
                        Shape.mVerts[i].SetFengDing(-baohu, wangou, fFeiJiaoZhiMao);
                    }
                    else
                        Shape.mVerts[i].SetFeng(fNeiZhiMao, baohu, wangou, fFeiJiaoZhiMao);
                    //重新调整上柱插筋长度
                    if (st != null)
                    {
                        int length = st.GetStickEntity().Floor.GetZhiMaoLength(st.JB);
                        st.SetChaLen(st.GetStickEntity().Floor, length + st.DisBot);
                    }
                }
            }
        }
        /// <summary>
        /// Caps the lower bars that GetCurSteels left unmatched (fSelect false). The outlines are
        /// upEnt's lines shifted by this column's point, with no rotation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DealDnSteels(List<SelSteel> steels, StickEntity upEnt)
        {
            if (steels == null || steels.Count == 0)
                return;
            List<Point2d[]> lst = new List<Point2d[]>();
            for (int j = 0; j < upEnt.Shape.mLines.Length; j++)
            {
                List<Point2d> pts = new List<Point2d>();
                Vector2d vv = new Vector2d(mPoint.X, mPoint.Y);
                for (int k = 0; k < upEnt.Shape.mLines[j].Length; k++)
                {
                    pts.Add(upEnt.Shape.mLines[j][k] + vv);
                }
                lst.Add(pts.ToArray());
            }
            for (int i = 0; i < steels.Count; i++)
            {
                if (steels[i].fSelect)
                    continue;
                int r = Utilty.PointInPolygon(steels[i].mSteel.Point, lst);
                if (r == -1)
                {
                    steels[i].mSteel.SetFengDing(-PillarForm.FloorGridView.mZhuDingBaoHu,
                        steels[i].mEnt.Floor.TopGou, false);
                }
                else
                    steels[i].mSteel.SetFeng(true, 50, "", false);
            }
        }
        /// <summary>
        /// Copies one property from steel to every other bar: tp 0 TopGou, 1 BotGou, 2 ChaLen, 3
        /// the whole bar through CopyFromSteel. Any other tp changes nothing. fChangDuan limits the
        /// copy to bars with the same IsGao, and fDiameter to bars with the same ZJ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ChangeSteels(VertSteel steel, int tp, bool fChangDuan, bool fDiameter)
        {
            for (int i = 0; i < Shape.mVerts.Length; i++)
            {
                if (Shape.mVerts[i] != steel)
                {
                    if (fChangDuan && Shape.mVerts[i].IsGao != steel.IsGao)
                        continue;
                    if (fDiameter && Shape.mVerts[i].JB.ZJ != steel.JB.ZJ)
                        continue;
                    if (tp == 0)
                        Shape.mVerts[i].TopGou = steel.TopGou;
                    else if (tp == 1)
                        Shape.mVerts[i].BotGou = steel.BotGou;
                    else if (tp == 2)
                        Shape.mVerts[i].ChaLen = steel.ChaLen;
                    else if (tp == 3)
                        Shape.mVerts[i].CopyFromSteel(steel);
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetChongLian(List<StickEntity> dnEnts, string sLen, bool ChangeDnLength)
        {
            if (dnEnts == null)
                return;
            // The length expression sees both b and h as the beam height. All bars of the columns
            // below are pooled into one array for ReLinkSteel.Join.
            int len = (int)Exp.Eval(sLen, false, "b", mBeamHeight, "h", mBeamHeight);
            List<VertSteel> dns = new List<VertSteel>();
            for (int i = 0; i < dnEnts.Count; i++)
                dns.AddRange(dnEnts[i].Shape.mVerts);
            ReLinkSteel.Join(Shape.mVerts, dns.ToArray(), len, ChangeDnLength);
        }
        /// <summary>
        /// Lowers or raises each bar's ChaJin so that its bottom end sits on the ground surface
        /// found by the floor for this column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetToDiXing()
        {
            //地形线计算出来的结果都是Z轴的变化量
            TestEntityNew dx = Floor.GetDiXing(this, true);
            if (Shape.mVerts == null)
                return;
            for (int i = 0; i < Shape.mVerts.Length; i++)
            {
                if (dx != null)
                {
                    Point2d pt = Shape.mVerts[i].MovePoint;
                    var ptlevel = dx.GetPointAt(pt);
                    if (ptlevel != null)
                    {
                        int chaj = Shape.mVerts[i].GetChaJin(Floor);
                        // len is the ground Z minus the bar's bottom end level (base + DisBot −
                        // ChaJin). For example, with floor level 0, mDisFloor 0, DisBot 50 and
                        // ChaJin 1000, the end is at -950. Ground at -1200 gives len -250, and the
                        // new ChaJin is 1250. Bars with no ChaJin are left alone.
                        int len = (int)(ptlevel.Value.Z - (Floor.Level + mDisFloor + Shape.mVerts[i].DisBot - chaj));
                        if (chaj > 0)
                            Shape.mVerts[i].SetChaLen(Floor, chaj - len);
                    }
                }
            }
            // With no bars, n stays int.MinValue, whose low 16 bits are 0.
            int n = int.MinValue;
            for (int i = 0; i < Shape.mVerts.Length; i++)
            {
                int chaj = Shape.mVerts[i].GetChaJin(Floor);
                int le = chaj - Shape.mVerts[i].DisBot;
                if (le > n)
                    n = le;
            }
            // This stores the largest ChaJin minus DisBot into the low half without the 100 cutoff
            // used in SetGuJinDis. Only its low 16 bits are kept, so the high half stays intact.
            mGuJinDis = (mGuJinDis & 0xffff0000) + (uint)(n & 0xffff);
        }
        /// <summary>
        /// Moves each bar top to baohu below the first roof found over it, then resizes the column
        /// so the lowest bar top ends 50 below the column top.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetToRoof(int baohu)
        {
            List<StickRoof> r = Floor.GetRoofs(this);
            if (Shape.mVerts == null || r.Count == 0)
                return;
            int min = int.MaxValue;
            for (int i = 0; i < Shape.mVerts.Length; i++)
            {
                Point2d pt = Shape.mVerts[i].MovePoint;
                for (int j = 0; j < r.Count; j++)
                {
                    var z = r[j].GetPointAt(pt);
                    if (z != null)
                    {
                        // dh is the roof Z minus the bar's current top level, so adding dh − baohu
                        // to DisTop puts the top exactly baohu under the roof.
                        int dh = (int)(z.Value.Z - (Floor.Level + mDisFloor + Height + Shape.mVerts[i].DisTop));
                        Shape.mVerts[i].DisTop = Shape.mVerts[i].DisTop + dh - baohu;
                        break;
                    }
                }
                int hei = Height + Shape.mVerts[i].DisTop;
                if (hei < min)
                    min = hei;
            }
            // The new Height is min + 50, and each DisTop shifts by dh + 50 so the absolute bar
            // tops stay put. For example, with old Height 3000 and min 2800, dh is -200 and Height
            // becomes 2850. A bar with DisTop -200 becomes -50 and still ends at 2800.
            if (min != int.MaxValue)
            {
                int dh = min - Height;
                Height = min + 50;
                foreach (var p in Shape.mVerts)
                    p.DisTop -= dh + 50;
            }
        }
        /// <summary>
        /// Heights outside 0 to the floor height are ignored. The value goes into the high 16 bits
        /// and the low half is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetZhiShuiBanHeight(int height)
        {
            if (height<0||height>Floor.Height)
                return;
            mGuJinDis = ((uint)height << 16) + (mGuJinDis & 0xffff);
        }
        /// <summary>
        /// Groups bars by OutJin.Equals in order of first appearance. The first bar of a group
        /// creates a new OutJin, and every later equal bar is appended to that entry's Verts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<OutTable.OutJin> GetOutJins(bool fJieJin)
        {
            List<OutTable.OutJin> result = new List<OutTable.OutJin>();
            var jins = Shape.mVerts.Select(p => new OutTable.OutJin(p, fJieJin, this)).ToList();
            for (int i = 0; i < jins.Count; i++)
            {
                bool find = false;
                for (int j = 0; j < result.Count; j++)
                {
                    find = jins[i].Equals(result[j]);
                    if (find)
                    {
                        result[j].Verts.Add(Shape.mVerts[i]);
                        break;
                    }
                }
                if (!find)
                {
                    OutTable.OutJin jin = new OutTable.OutJin(Shape.mVerts[i], fJieJin, this);
                    result.Add(jin);
                }
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Draws in a frame lifted to the floor level and turned by mAngRotate, so heights in the
        /// loop are floor-relative (they start from mDisFloor). Tie outlines come from the shape's
        /// mAros plus each side line's circle around.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Draw3D(Geometry g, ViewSteelBase[] steels)
        {
            g.PushMatrix();
            g.Translated(new Point3d(0, 0, mFloor.Level));
            g.Rotated(Vector3d.ZAxis, mAngRotate);
            for (int i = 0; i < steels.Length; i++)
            {
                steels[i].Draw3D(g,this);
            }
            Arounds2[] ars = Shape.mAros;
            List<PolyPoint[]> pss = new List<PolyPoint[]>();
            if (ars != null)
            {
                for (int i = 0; i < ars.Length; i++)
                {
                    List<PolyPoint> pts = new List<PolyPoint>();
                    for (int j = 0; j < ars[i].Length; j++)
                    {
                        var v = ars[i].GetAt(j);
                        pts.Add(new PolyPoint(v.X, v.Y, v.Bulge));
                    }
                    pss.Add(pts.ToArray());
                }
            }
            foreach (var sl in Shape.mLines)
            {
                Arounds2 ar = sl.GetCircleAround(false);
                if (ar != null)
                {
                    List<PolyPoint> pts = new List<PolyPoint>();
                    for (int j = 0; j < ar.Length; j++)
                    {
                        var v = ar.GetAt(j);
                        pts.Add(new PolyPoint(v.X, v.Y, v.Bulge));
                    }
                    pss.Add(pts.ToArray());
                }
            }
            // These are the zone limits of GetTopBotJiaMi, measured from the floor level, with the
            // top limit 50 below the beam. When the zones overlap, start and mid both move to the
            // middle of that span.
            int start = mDisFloor + GetBotJiaMi(true);
            int end = mDisFloor + Height - 50 - mBeamHeight;
            int mid = end - GetTopJiaMi(true);
            if (start > end)
                start = mid = (int)(mDisFloor + (Height - 50 - mBeamHeight) * 0.5);
            JB_2ZJ_2JJ jb =(JB_2ZJ_2JJ) Shape.mJB;
            // Ties are drawn from base + 50 upward: step JJ1 below start, JJ2 (or JJ1 when JJ2 is
            // 0) up to mid, and JJ1 above. The first tie is drawn before any test. For example,
            // with bottom zone 500, JJ1 100 and JJ2 200, ties fall at 50, 150 … 450, then 550, 750
            // and so on.
            if (jb.ZJ1 != 0 && jb.JJ1 != 0)
            {
                int tt = mDisFloor + 50;
                do
                {
                    DrawGuJin(pss, tt, g);
                    if (tt >= mDisFloor && tt < start)
                    {
                        tt += jb.JJ1;
                    }
                    else if (tt >= start && tt < mid)
                    {
                        tt += jb.JJ2 == 0 ? jb.JJ1 : jb.JJ2;
                    }
                    else if (tt >= mid && tt < mDisFloor + Height - 50)
                    {
                        tt += jb.JJ1;
                    }
                    else
                        break;
                } while (tt <= mDisFloor + Height - 50);
            }
            g.PopMatrix();
        }
        /// <summary>
        /// Each outline is drawn as a closed polyline at height h inside its own pushed
        /// translation, so the caller's matrix is restored after each one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DrawGuJin(List<PolyPoint[]> pss, int h, Geometry g)
        {
            for (int i = 0; i < pss.Count; i++)
            {
                g.PushMatrix();
                g.Translated(new Point3d(0, 0, h));
                g.DrawPolyline(pss[i], 1, true);
                g.PopMatrix();
            }
        }
        /// <summary>
        /// Shifts a shape vertex by the insertion point and keeps its bulge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        PolyPoint zp(VertexF p)
        {
            return new PolyPoint(p.X + mPoint.X, p.Y + mPoint.Y, p.Bulge);
        }
        /// <summary>
        /// Pairs a lower bar with its owning column. GetCurSteels sets fSelect when the bar is
        /// matched, and DealDnSteels skips bars with fSelect set.
        /// </summary>
        class SelSteel
        {
            public VertSteel mSteel;
            public bool fSelect;
            public StickEntity mEnt;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SelSteel(VertSteel st, bool f, StickEntity ent)
            {
                mSteel = st;
                fSelect = f;
                mEnt = ent;
            }
        }
    }
}
