/*
 * Models one segment in a linked chain of RooBase objects, where Ridge objects alternate with runs
 * of consecutive Pillar segments. Each run acts as one support, and any member reaches its ends
 * through FristPillar and LastPillar, which walk LeftObject/RightObject until they meet a Ridge, a
 * BasePoint or null. The side texts, haunch texts and axis label of a run are read and written on
 * its first pillar. For that reason the text accessors, SetText and ZhouHao go through
 * FristPillar, while Draw, GetGripPoints and AddGrips return early on any other member.
 * GetMidPoint turns a run into a polyline, which GetDrawPoints and GetDrawPts offset by half the
 * adjoining ridge width and cut at the ends. Grip handlers relink neighbours or insert Pillars and
 * Ridges, and ApplyGripOffset and the node-move branch of MoveGripPoints then call
 * view.head.RefreshPositions.
 */
using BeamSettings;
using Grand;
using PickData;
using RidgeGrips;
using SelectionEntities;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UtilityBeam
{
    /// <summary>
    /// One Pillar is one straight segment of a support. Consecutive Pillars linked through
    /// LeftObject/RightObject form a run that the members below treat as one support, bounded at
    /// each end by a Ridge, a BasePoint or nothing.
    /// </summary>
    public class Pillar : RooBase, IBeamObj
    {
        /// <summary>
        /// Sums ILength from FristPillar rightwards and stops after the member whose RightObject is
        /// a Ridge or BasePoint. For two segments of 1200 and 800 it returns 2000.
        /// </summary>
        internal int GetLength()
        {
            RooBase r = FristPillar;
            int len = 0;
            while (true)
            {
                len += r.ILength;
                if (r.RightObject is Ridge || r.RightObject is BasePoint)
                    break;
                r = (RooBase)r.RightObject;
            }
            return len;
        }
        /// <summary>
        /// LeftObj and RightObj give the Ridge beyond the whole run, not the direct neighbour of
        /// this segment, so a middle pillar reports the same ridges as the first one.
        /// </summary>
        public IBeamObj LeftObj => LeftRidge;
        public IBeamObj RightObj => RightRidge;
        /// <summary>
        /// IsProp is 2 for a pillar flagged IsFengDing and 1 otherwise.
        /// </summary>
        public int IsProp => IsFengDing ? 2 : 1;
        /// <summary>
        /// JieMian, Rachel, Ring, Twist, Alignment and ZheXian each build a new default object on
        /// every read, so changes made to a returned object are not kept on the pillar.
        /// </summary>
        public BeamSize JieMian
        {
            get { return new BeamSize(); }
        }
        /// <summary>
        /// Builds a GangJinPoint from three values. The first is the distance from the reference
        /// ridge's Start to this Start, negated when this pillar is view.FristRoo. The second is an
        /// offset p across the reference ridge. The third is LeftRidge.BiaoGao, or 0 without a left
        /// ridge.
        /// </summary>
        public GangJinPoint StartPoint
        {
            get
            {
                // FindRidge() gives the reference ridge whose Start is the origin for both the
                // distance and the offset.
                Point2d sp = FindRidge().Start;
                Vector2d v = Start - sp;
                double p = 0;
                // With a left ridge, both of its endpoints are projected across FindRidge() and
                // the one nearer the axis is kept; for example, projections -300 and 150 give p =
                // 150. Without a left ridge, p is the projection of this Start across this
                // pillar's own normal.
                if (LeftObj != null)
                {
                    Ridge R_L = (Ridge)LeftObj;
                    Vector2d l1 = R_L.Start - sp;
                    Vector2d l2 = R_L.End - sp;
                    var v2 = FindRidge().GetNormal().Rotate90();
                    var p1 = l1 * v2;
                    var p2 = l2 * v2;
                    p = Math.Abs(p1) > Math.Abs(p2) ? p2 : p1;
                }
                else
                {
                    var vp = GetNormal().Rotate90();
                    p = v * vp;
                }
                return new GangJinPoint(
                v.Length() * (view.FristRoo.Equals(this) ? -1 : 1),
                 p, LeftRidge == null ? 0 : LeftRidge.BiaoGao);
            }
        }
        /// <summary>
        /// Start and End are projected onto FindRidge().GetNormal() and rounded before subtracting, so the
        /// result is non-negative whichever way the support runs. Example: 0 and 3000 give 3000
        /// either way.
        /// </summary>
        public int Length
        {
            get
            {
                Ridge line = FindRidge();
                var p1 = line.Start;
                var p2 = Start - p1;
                var p3 = End - p1;
                var n = line.GetNormal();
                var l1 = GeometryHelpers.RoundToTenth(p2 * n);
                var l2 = GeometryHelpers.RoundToTenth(p3 * n);
                return Math.Abs(l1 - l2);
            }
        }
        public BeamRachel Rachel => new BeamRachel();
        public GuJinData Ring
        {
            get
            {
                return new GuJinData();
            }
        }
        public BeamTwist Twist => new BeamTwist();
        public MarkedText Alignment => new MarkedText();
        public MarkedText ZheXian => new MarkedText();
        /// <summary>
        /// Main texts of the support's left and right sides. The accessors read and write only the
        /// copies held by FristPillar, so on other members of a run these fields keep whatever
        /// ReadFromFile or ReadGeometry put there.
        /// </summary>
        string mZuoTxt;
        string mYouTxt;
        /// <summary>
        /// Haunch texts for the left and right sides, set together with the main texts by SetText
        /// or by file reading.
        /// </summary>
        string mZuoYeTxt;
        string mYouYeTxt;
        /// <summary>
        /// Stored axis label. When it is empty, GetBeiZhu counts the support's position instead.
        /// </summary>
        string mBeiZhu;
        /// <summary>
        /// Unlike the text fields, this flag is kept per instance and is not routed through
        /// FristPillar.
        /// </summary>
        bool mIsFengDing=false;
        /// <summary>
        /// True when the first pillar stores no label, even though ZhouHao still returns a counted
        /// number in that case.
        /// </summary>
        internal bool HasEmptyZhouHao()
        {
            return string.IsNullOrWhiteSpace(FristPillar.mBeiZhu);
        }
        /// <summary>
        /// Returns the stored label of the run, or else the 1-based count of supports from
        /// FindLeftmost up to this run. Either value is wrapped as ({0}轴) unless IsFormat is false.
        /// </summary>
        public string GetBeiZhu(bool IsFormat = true)
        {
            var fp = FristPillar;
            if (!string.IsNullOrEmpty(fp.mBeiZhu))
            {
                if (!IsFormat)
                    return fp.mBeiZhu;
                return string.Format("({0}轴)", fp.mBeiZhu);
            }
            // Counting walks Ridge.RightPillar and Pillar.RightRidge. Because RightRidge jumps
            // past the rest of a run, a run of several pillars counts once. Example: Ridge, run A,
            // Ridge, this run gives 2, so the result is "(2轴)".
            int len = 0;
            RooBase r = FindLeftmost();
            while (true)
            {
                // If no pillar with the first pillar's Position is met, the walk ends on null and
                // len is the number of runs passed.
                if (r == null) break;
                if (r is Pillar)
                {
                    var p = (Pillar)r;
                    len++;
                    // Runs are matched by Position, not by reference.
                    if (p.Position == fp.Position)
                        break;
                    r = p.RightRidge;
                    continue;
                }
                var l = (Ridge)r;
                r = l.RightPillar;
            }
            if (!IsFormat) return len.ToString();
            return string.Format("({0}轴)", len);
        }
        /// <summary>
        /// Same walk as GetBeiZhu, but Ridges count as well, giving this run's place among ridges
        /// and runs. Example: Ridge, run A, Ridge, this run yields 1, 2, 3, 4, so PNum is 4.
        /// </summary>
        public int PNum
        {
            get
            {
                int Num = 0;
                RooBase r = FindLeftmost();
                while (true)
                {
                    if (r == null) break;
                    if (r is Pillar)
                    {
                        var p = (Pillar)r;
                        Num++;
                        if (p.Position == FristPillar.Position)
                            break;
                        r = p.RightRidge;
                        continue;
                    }
                    var l = (Ridge)r;
                    r = l.RightPillar;
                    Num++;
                }
                return Num;
            }
        }
        public bool IsFengDing
        {
            get => mIsFengDing;
            set => mIsFengDing = value;
        }
        /// <summary>
        /// Returns the side text with fallbacks. The result is null when the requested side has no
        /// ridge or when i is any other value.
        /// </summary>
        public string GetText(BeamText i)
        {
            switch (i)
            {
                // Order of choice: the stored left text; else the right text compared with the
                // left ridge's 跨上中 text; else that span text; else the view default, sDiJin for
                // foundation beams and sMianJin otherwise.
                case BeamText.支座左侧:
                    if (LeftRidge == null) break;
                    string ZuoTxt = LeftTxt;
                    if (!string.IsNullOrWhiteSpace(ZuoTxt))
                        return ZuoTxt;
                    if (RightRidge != null)
                        ZuoTxt = RightTxt;
                    // The span text is consulted only when the left ridge has a pillar at its far
                    // end.
                    if (LeftRidge.LeftPillar != null)
                    {
                        string s = LeftRidge.GetText(BeamText.跨上中);
                        // A span text matching CleanupRegex is dropped so it cannot win below.
                        if (GeometryHelpers.CleanupRegex.IsMatch(s))
                            s = null;
                        // When both candidates exist, the one with more tier-0 entries across its
                        // BeamLayerSet groups is kept. Example: the right text has 2 tier-0
                        // entries and the span text has 3, so t = -1 and the span text wins; a tie
                        // keeps the right text.
                        if (!string.IsNullOrWhiteSpace(ZuoTxt) && !string.IsNullOrWhiteSpace(s))
                        {
                            int t = 0;
                            var gl = new BeamLayerSet(ZuoTxt, false);
                            var gs = new BeamLayerSet(s, false);
                            gl.ForEach(F =>
                            {
                                var q = F.Where(f => f.Key.Tier == 0).ToList();
                                t += q.Count;
                            });
                            gs.ForEach(F =>
                            {
                                var q = F.Where(f => f.Key.Tier == 0).ToList();
                                t -= q.Count;
                            });
                            if (t < 0)
                                ZuoTxt = s;
                        }
                        if (!string.IsNullOrWhiteSpace(ZuoTxt))
                            return ZuoTxt;
                        ZuoTxt = s;
                    }
                    if (!string.IsNullOrWhiteSpace(ZuoTxt))
                        return ZuoTxt;
                    if (view.IsFoundationBeam)
                        return view.sDiJin;
                    return view.sMianJin;
                // Mirror of the left case: the stored right text, then the left text weighed
                // against the right ridge's 跨上中 text, then the defaults.
                case BeamText.支座右侧:
                    if (RightRidge == null) break;
                    string YouTxt = RightTxt;
                    if (!string.IsNullOrWhiteSpace(YouTxt))
                        return YouTxt;
                    if (LeftRidge != null)
                        YouTxt = LeftTxt;
                    if (RightRidge.RightPillar != null)
                    {
                        string s = RightRidge.GetText(BeamText.跨上中);
                        if (GeometryHelpers.CleanupRegex.IsMatch(s))
                            s = null;
                        if (!string.IsNullOrWhiteSpace(YouTxt) && !string.IsNullOrWhiteSpace(s))
                        {
                            int t = 0;
                            var gl = new BeamLayerSet(YouTxt, false);
                            var gs = new BeamLayerSet(s, false);
                            gl.ForEach(F =>
                            {
                                var q = F.Where(f => f.Key.Tier == 0).ToList();
                                t += q.Count;
                            });
                            gs.ForEach(F =>
                            {
                                var q = F.Where(f => f.Key.Tier == 0).ToList();
                                t -= q.Count;
                            });
                            if (t < 0)
                            YouTxt = s;
                        }
                        if (!string.IsNullOrWhiteSpace(YouTxt))
                            return YouTxt;
                        YouTxt = s;
                    }
                    if (!string.IsNullOrWhiteSpace(YouTxt))
                        return YouTxt;
                    if (view.IsFoundationBeam)
                        return view.sDiJin;
                    return view.sMianJin;
                // The haunch cases fall back straight to view.beamFocus.YeJin, with no comparison
                // against span text.
                case BeamText.支座左侧加腋:
                    if (LeftRidge == null) break;
                    string ZuoYeTxt = LeftYeTxt;
                    if (!string.IsNullOrWhiteSpace(ZuoYeTxt))
                        return ZuoYeTxt;
                    return view.beamFocus.YeJin;
                case BeamText.支座右侧加腋:
                    if (RightRidge == null) break;
                    string YouYeTxt = RightYeTxt;
                    if (!string.IsNullOrWhiteSpace(YouYeTxt))
                        return YouYeTxt;
                    return view.beamFocus.YeJin;
            }

            return null;
        }
        /// <summary>
        /// Value is normalised (null to empty, JB.Replace, upper case) before it is split.
        /// Both Extract calls take newVals by ref, so the second sees only what the first left. The
        /// first result is kept as haunch text and the second as main text.
        /// </summary>
        public override void SetText(string Value, int ValueType, bool IsNull = true)
        {
            string newVals = Value == null ? "" : Value;
            newVals = JB.Replace(newVals, true).ToUpper();
            string NckArr = BeamFocus.Extract(ref newVals);
            Value = BeamFocus.Extract(ref newVals, true);

            // ValueType 1 writes the left side and 2 the right side; any other value changes
            // nothing. With IsNull true, a side without a ridge is left unchanged; passing false
            // writes that side anyway.
            switch (ValueType)
            {
                case 1:
                    if ((LeftRidge != null) || !IsNull)
                    {
                        // Main and haunch text are replaced together, so the stored haunch text
                        // becomes whatever Extract found in this input.
                        FristPillar.mZuoTxt = Value;
                        FristPillar.mZuoYeTxt = NckArr;
                    }
                    break;
                case 2:
                    if ((RightRidge != null) || !IsNull)
                    {
                        FristPillar.mYouTxt = Value;
                        FristPillar.mYouYeTxt = NckArr;
                    }
                    break;
            }
        }
        /// <summary>
        /// Reads texts or geometry picked in the drawing into this support, choosing by EntityType.
        /// v is this pillar's unit direction from its coordinate start to its coordinate end.
        /// </summary>
        public override void ShiBieSetText(PickBase pickBase)
        {
            Ridge L = LeftRidge;
            Ridge R = RightRidge;
            Point2d sp = GetCoordStart();
            Point2d ep = GetCoordEnd();
            Vector2d v = (ep - sp).Normal();
            switch (pickBase.EntityType)
            {
                // Assigns side texts from picked text entities lying near the support.
                case ShiQuType.支座原位:
                    string s1 = null;
                    string s2 = null;
                    // A side text is searched within 40% of the adjoining ridge's length. With no
                    // ridge on a side, the distance is 0 and that side is skipped. Example: a 5000
                    // left ridge accepts texts up to 2000 before its end.
                    double d1 = L == null ? 0 : L.ILength * 0.4;
                    double d2 = R == null ? 0 : R.ILength * 0.4;
                    var WLA = (EntitySelectionPick)pickBase;
                    if (WLA.Entities == null) break;
                    for (int I = 0; I < WLA.Entities.Count; I++)
                    {
                        var Wxt = WLA[I];
                        double d11 = 0;
                        if (d1 != 0 && s1 == null)
                        {
                            // d11 is how far the text centre lies before the left ridge's end
                            // along v. The centre may also lie slightly past the end: by 0.6 of
                            // the text width when there is no right ridge, and by 0.2 otherwise.
                            d11 = (LeftRidge.GetCoordEnd() - Wxt.Center) * v;
                            if (d11 > -Wxt.Width * (R == null ? 0.6 : 0.2) && d11 < d1 && I > -1)
                            {
                                s1 = Wxt.Content;
                                WLA.Entities.RemoveAt(I--);
                            }
                        }
                        if (d2 != 0 && s2 == null)
                        {
                            d11 = (Wxt.Center - RightRidge.GetCoordStart()) * v;
                            if (d11 > -Wxt.Width * (L == null ? 0.6 : 0.2) && d11 < d2 && I > -1)
                            {
                                s2 = Wxt.Content;
                                WLA.Entities.RemoveAt(I--);
                            }
                        }
                        // Scanning stops once every side that has a ridge has found a text.
                        if ((s1 != null || d1 == 0) && (s2 != null || d2 == 0))
                            break;
                    }
                    // SetText runs for both sides even when a side found nothing.
                    SetText(s1, 1, true);
                    SetText(s2, 2, true);
                    break;
                // Takes the first two-point polyline whose ends fall on opposite sides of this
                // pillar's span and turns its sideways extent into a node offset. This case needs
                // ridges on both sides.
                case ShiQuType.位置偏移:
                    if (L == null || R == null)
                        return;
                    var LA = (PolylineBuilderPick)pickBase;
                    if (LeftRidge != null)
                        v = (LeftRidge.GetCoordEnd() - LeftRidge.GetCoordStart()).Normal();
                    else if (RightRidge != null)
                        v = (RightRidge.GetCoordEnd() - RightRidge.GetCoordStart()).Normal();
                    for (int I = 0; I < LA.Polylines.Count; I++)
                    {
                        var ptLst = LA[I];
                        if (ptLst.Count != 2) continue;
                        // n is the sign of the first end against sp shifted by 10, and m the sign
                        // of the second end against ep shifted back by 10, each with a tolerance
                        // of 5. Equal signs mean the line does not cross the span, so it is
                        // skipped.
                        int n = GeometryHelpers.SignWithTolerance(v * (ptLst[0] - sp) - 10, 5);
                        int m = GeometryHelpers.SignWithTolerance(v * (ptLst[1] - ep) + 10, 5);
                        if (n == m)
                            continue;
                        var v1 = v.Rotate90();
                        Vector2d v2 = new Vector2d();
                        // f is this pillar's current sideways extent across v1.R(). When f is not
                        // zero, OffsetNode is called with it before the picked offset is applied.
                        double f = (GetCoordEnd() - GetCoordStart()) * v1.R();
                        if (f != 0)
                        {
                            v2 = v1 * f;
                            view.OffsetNode(this, v2, GeometryHelpers.RoundToTenth(f));
                        }
                        // offset is the rounded distance between the two polyline ends measured
                        // across v1.
                        int offset = GeometryHelpers.RoundToTenth((ptLst[1] - ptLst[0]) * v1);

                        // When the ridge widths differ by more than 10, half the difference is
                        // added. Example: left 300 and right 250 give z = 25; integer division
                        // makes a difference of 51 also give 25.
                        if (Math.Abs(R.Width - L.Width) > 10)
                        {
                            int z = (L.Width - R.Width) / 2;
                            offset += z;
                        }
                        v2 = v1 * offset;
                        view.OffsetNode(this, v2, offset);
                        // The used polyline is removed and the loop ends, so one pick applies one
                        // offset.
                        LA.Polylines.RemoveAt(I--);
                        break;
                    }
                    break;
                // Any text whose centre projects between sp and ep, with tolerance 1, is taken as
                // the label. The loop keeps going, so the last such text wins.
                case ShiQuType.拾取轴号:
                    var WZ = (EntitySelectionPick)pickBase;
                    if (WZ.Entities == null) break;
                    for (int I = 0; I < WZ.Entities.Count; I++)
                    {
                        var Pt = WZ[I].Center;
                        int SP = GeometryHelpers.SignWithTolerance(v * (sp - Pt), 1);
                        int EP = GeometryHelpers.SignWithTolerance(v * (ep - Pt), 1);
                        if (SP == EP)
                            continue;
                        ZhouHao = WZ[I].Content;
                    }
                    break;
            }
        }
        /// <summary>
        /// The setters go through SetText with IsNull true, so an assignment is dropped on a side
        /// that has no ridge.
        /// </summary>
        public string LeftTxt
        {
            get { return FristPillar.mZuoTxt; }
            set { SetText(value, 1, true); }
        }
        public string RightTxt
        {
            get { return FristPillar.mYouTxt; }
            set { SetText(value, 2, true); }
        }
        /// <summary>
        /// The haunch texts have no setter here; they change through SetText splitting its input,
        /// or through file reading.
        /// </summary>
        public string LeftYeTxt
        {
            get { return FristPillar.mZuoYeTxt; }
        }
        public string RightYeTxt
        {
            get { return FristPillar.mYouYeTxt; }
        }
        /// <summary>
        /// Get returns the unformatted label, or the counted position, from GetBeiZhu(false).
        /// </summary>
        public string ZhouHao
        {
            get { return GetBeiZhu(false); }
            set
            {
                string val = value.Trim();
                // The trimmed value is stored only if it differs from the current result.
                // Assigning the counted number, for example "2" for the second support, therefore
                // leaves the label empty, and it keeps following the support's position.
                if (ZhouHao != val)
                    FristPillar.mBeiZhu = val;
            }
        }
        /// <summary>
        /// Walks left while the left neighbour is a Pillar and returns the first member of the run,
        /// the instance whose fields hold the shared texts and the axis label.
        /// </summary>
        public Pillar FristPillar
        {
            get
            {
                var pi = this;
                while (true)
                {
                    if (pi.LeftObject == null)
                        return pi;
                    if (pi.LeftObject is BasePoint)
                        return pi;
                    if (pi.LeftObject is Ridge)
                        return pi;
                    pi = (Pillar)pi.LeftObject;
                }
            }
        }
        /// <summary>
        /// Mirror of FristPillar to the right, stopping before null, a BasePoint or a Ridge.
        /// </summary>
        public Pillar LastPillar
        {
            get
            {
                var pi = this;
                while (true)
                {
                    if (pi.RightObject == null)
                        return pi;
                    if (pi.RightObject is BasePoint)
                        return pi;
                    if (pi.RightObject is Ridge)
                        return pi;
                    pi = (Pillar)pi.RightObject;
                }
            }
        }
        /// <summary>
        /// Null when the run starts at nothing or at a BasePoint, that is, at a free end.
        /// </summary>
        public Ridge LeftRidge
        {
            get
            {
                var pi = FristPillar;
                if ((pi.LeftObject != null) && (pi.LeftObject is Ridge))
                    return (Ridge)pi.LeftObject;
                return null;
            }
        }
        public Ridge RightRidge
        {
            get
            {
                var pi = LastPillar;
                if ((pi.RightObject != null) && (pi.RightObject is Ridge))
                    return (Ridge)pi.RightObject;
                return null;
            }
        }

        /// <summary>
        /// Start cut line: perpendicular to the first pillar, rotated by startPoint.Angle. A zero angle
        /// gives a square end.
        /// </summary>
        public override Line2d SLine
        {
            get
            {
                var pi = FristPillar;
                Vector2d v1;
                Vector2d v2;
                v2 = pi.End - pi.Start;
                v2 = v2.Normal();
                v2 = v2.Rotate90();
                v1 = v2.Rotate(pi.startPoint.Angle);
                return new Line2d(pi.Start, v1);
            }
        }
        /// <summary>
        /// When the run continues into a Ridge, that ridge's SLine is reused so both share one cut
        /// line. Otherwise the cut is square to the last pillar at End, rotated by mEnd.Angle.
        /// </summary>
        public override Line2d ELine
        {
            get
            {
                var pi = LastPillar;
                if (pi.RightRidge != null)
                    return pi.RightRidge.SLine;

                Vector2d v1;
                Vector2d v2;
                v2 = pi.GetNormal();
                v2 = v2.Rotate90();
                v1 = v2.Rotate(pi.mEnd.Angle);
                return new Line2d(pi.End, v1);
            }
        }

        public Pillar() : base() { }
        public Pillar(BasePoint p, UtilityViewBase L) : base(p, L) { }
        /// <summary>
        /// Only the first pillar of a run draws, so the run's texts and outline appear once.
        /// </summary>
        public override void Draw(Geometry g)
        {
            var FP = FristPillar;
            if (!Equals(FP))
                return;

            var LP = LastPillar;
            Ridge RRD = FP.LeftRidge;
            Ridge RRC = LP.RightRidge;

            bool zy = view.IsFoundationBeam;
            // Side texts are drawn only when view.GetFlagOne() holds; the midline and the free-end
            // lines below are drawn either way.
            if (view.GetFlagOne())
            {
                if (RRD != null)
                {
                    bool b = false;
                    Vector2d v0 = RRD.GetReadN(ref b);
                    Vector2d v1 = v0.Rotate90();
                    double angle = v0.Angle();
                    double Width = RRD.Width * 0.5;
                    // The text anchor sits half the left ridge's width to one side of Start, on
                    // the opposite side for foundation beams. With an angled start, the anchor is
                    // slid along v0 onto SLine.
                    Point2d pt = Start + v1 * Width * (zy ? -1 : 1);
                    if (startPoint.Angle != 0)
                    {
                        Line2d L1 = new Line2d(pt, v0);
                        Line2d L2 = SLine;
                        pt = L1.IntersectPoint(L2);
                    }
                    // When both are present, the haunch text is shown before the main text,
                    // separated by a space.
                    string txt = FP.mZuoYeTxt;
                    if (!string.IsNullOrEmpty(txt) && !string.IsNullOrEmpty(FP.mZuoTxt))
                        txt = txt + " " + FP.mZuoTxt;
                    else
                        txt = FP.mZuoTxt;
                    txt = JB.Replace(txt, false);
                    // The array {Position, 1} carries the same side code 1 that SetText takes and
                    // that ReceiveInput reads from element 1.
                    g.EditText(new object[] { FP.Position, 1 });
                    // An empty side shows a fixed string in DarkGrayLine with UseModeOne, which
                    // ResetMode undoes after drawing.
                    if (string.IsNullOrEmpty(txt))
                    {
                        GeometryHelpers.UseModeOne(g);
                        txt = "待输入";
                        g.SetColor(VerClass.DarkGrayLine);
                    }
                    else g.SetColor(view.YuanWeiColor);
                    // a is the last DrawMString argument: 0 or 2 depending on the
                    // reading-direction flag b, or 10 for foundation beams. The anchor also moves
                    // 30 across the ridge and 30 along it.
                    int a = b ? 0 : 2;
                    if (zy)
                    {
                        a = 10;
                        pt = pt - v1 * 30 - v0 * 30;
                    }
                    else
                        pt = pt + v1 * 30 - v0 * 30 * (b ? -1 : 1);
                    g.DrawMString(txt, pt.To3d(), 150, angle, VerClass.EffectiveScale(), a);
                    GeometryHelpers.ResetMode(g);
                }
                // The right side works the same way from the right ridge's Start and SLine. Here a
                // is 2 or 0, or 8 for foundation beams, and the 30-unit shift along v0 goes the
                // other way.
                if (RRC != null)
                {
                    bool b = false;
                    Vector2d v0 = RRC.GetReadN(ref b);
                    Vector2d v1 = v0.Rotate90();
                    double angle = v0.Angle();
                    double Width = RRC.Width * 0.5;
                    Point2d pt = RRC.Start + v1 * Width * (zy ? -1 : 1);
                    if (RRC.startPoint.Angle != 0)
                    {
                        Line2d L1 = new Line2d(pt, v0);
                        Line2d L2 = RRC.SLine;
                        pt = L1.IntersectPoint(L2);
                    }
                    string txt = FP.mYouYeTxt;
                    if (!string.IsNullOrEmpty(txt) && !string.IsNullOrEmpty(FP.mYouTxt))
                        txt = txt + " " + FP.mYouTxt;
                    else
                        txt = FP.mYouTxt;
                    txt = JB.Replace(txt, false);
                    g.EditText(new object[] { FP.Position, 2 });
                    if (string.IsNullOrEmpty(txt))
                    {
                        GeometryHelpers.UseModeOne(g);
                        txt = "待输入";
                        g.SetColor(VerClass.DarkGrayLine);
                    }
                    else g.SetColor(view.YuanWeiColor);

                    int a = b ? 2 : 0;
                    if (zy)
                    {
                        a = 8;
                        pt = pt - v1 * 30 + v0 * 30;
                    }
                    else
                        pt = pt + v1 * 30 + v0 * 30 * (b ? -1 : 1);
                    g.DrawMString(txt, pt.To3d(), 150, angle, VerClass.EffectiveScale(), a);
                    GeometryHelpers.ResetMode(g);
                }
            }//end if


            var ipt = GetMidPoint();

            g.SetColor(view.Color);
            // The support itself is drawn as its midline polyline in view.Color.
            g.DrawPolyline(ipt, 10, false);

            //绘制尽端梁的结束线
            if (RRD == null && RRC != null)
            {
                // A free start gets a cross line through FP.Start along SLine, reaching half the
                // right ridge's width each way.
                double width = RRC.Width * 0.5;
                Vector2d v = FP.SLine.Vector;
                Point2d p = FP.Start;
                g.DrawPolyline(new Point2d[] { p + v * width, p - v * width }, 10, false);
            }
            //绘制尽端梁的结束线
            if (RRC == null && RRD != null)
            {
                // A free end gets a cross line through the end point, square to the last segment
                // and turned by mEnd.Angle. The half width uses integer division, so 255 gives
                // 127.
                int width = RRD.Width / 2;
                var lpi = LP.mEnd;
                var v1 = ipt.Last() - ipt[ipt.Count - 2];
                v1 = v1.Normal();
                v1 = v1.Rotate90();
                var v = v1.Rotate(lpi.Angle);
                g.DrawPolyline(new Point2d[] { lpi.Point + v * width, lpi.Point - v * width }, 10, false);
            }
        }
        /// <summary>
        /// Builds the closed outline of the run. The midline is offset to both sides by half the
        /// wider adjoining ridge and its ends are cut; the result is one side followed by the other
        /// side reversed.
        /// </summary>
        public List<Point2d> GetDrawPoints()
        {
            var ipt = GetMidPoint();
            var LP = LastPillar;
            var FP = FristPillar;
            Ridge RRD = FP.LeftRidge;
            Ridge RRC = LP.RightRidge;

            int Width = int.MinValue;
            if (RRD != null)
                Width = Math.Max(Width, RRD.Width);
            if (RRC != null)
                Width = Math.Max(Width, RRC.Width);
            // Width becomes half the wider adjoining ridge: 300 and 250 give 150.
            Width /= 2;
            var pc = ipt.OffsetPolyline(Width).ToList();
            var nx = ipt.OffsetPolyline(-Width).ToList();
            // Act_RT slides a side line's first point along its first segment onto L. Act_RE does
            // the same for the last point along the last segment.
            Action<List<Point2d>, Line2d> Act_RT = (p, L) =>
            {
                Line2d d = new Line2d(p[1], p[0]);
                p[0] = d.IntersectPoint(L);
            };
            Action<List<Point2d>, Line2d> Act_RE = (p, L) =>
            {
                Line2d d = new Line2d(p[p.Count - 2], p[p.Count - 1]);
                p[p.Count - 1] = d.IntersectPoint(L);
            };

            // With more than two midline points, only ends with a non-zero cut angle are trimmed;
            // square ends keep the plain offset points.
            if (ipt.Count > 2)
            {
                if (FP.startPoint.Angle != 0)
                {
                    Act_RT(pc, FP.SLine);
                    Act_RT(nx, FP.SLine);
                }
                if (LP.mEnd.Angle != 0)
                {
                    var lp = LP.ELine;
                    Act_RE(pc, lp);
                    Act_RE(nx, lp);
                }

            }
            else
            {
                //绘制左右支座端点
                Point2d P1 = Start;
                Point2d P2 = End;
                var v = (End - Start).Normal();
                // For a single segment between two ridges, v4 is the cross direction used for the
                // end cuts. It is the left ridge's cross direction by default, and the right
                // ridge's when the right ridge runs along this segment.
                if (RRD != null && RRC != null)
                {
                    Vector2d v1 = RRD.GetNormal();
                    Vector2d v2 = RRC.GetNormal();
                    Vector2d v4 = v1.Rotate90();
                    bool done = false;
                    // 0.999 as the dot product of unit directions means parallel within about 2.6
                    // degrees.
                    if (Math.Abs(v1 * v2) > 0.999)
                    {
                        //Do Nothing
                    }
                    //右支座偏移
                    else if (Math.Abs(v2 * v) > 0.999)
                    {
                        v4 = v2.Rotate90();
                    }
                    //左支座偏移
                    else if (Math.Abs(RRD.GetNormal() * v) < 0.999)
                    {
                        // When neither ridge runs along this segment and the ridges are not
                        // parallel, the ends are cut by SLine and ELine and no widening is done.
                        Act_RT(pc, SLine);
                        Act_RT(nx, SLine);
                        Act_RE(pc, ELine);
                        Act_RE(nx, ELine);
                        done = true;  //,偏移不同方向,无需考虑梁宽
                    }
                    // Otherwise both ends are cut square to v4 and then widened, so each end
                    // reaches at least Width on each side and as far as the cut point at the other
                    // end.
                    if (!done)
                    {
                        Line2d Mirror1 = new Line2d(P1, v4);
                        Line2d Mirror2 = new Line2d(P2, v4);
                        Act_RT(pc, Mirror1);
                        Act_RT(nx, Mirror1);
                        Act_RE(pc, Mirror2);
                        Act_RE(nx, Mirror2);

                        double W1 = Width;
                        double W2 = -Width;
                        // Example: with Width 150 and pc[1] lying 200 across v4 from P1, W1 = 200,
                        // so the start is widened to cover an offset segment.
                        W1 = Math.Max(W1, v4 * (pc[1] - P1));
                        W2 = Math.Min(W2, v4 * (nx[1] - P1));

                        pc[0] = P1 + v4 * W1;
                        nx[0] = P1 + v4 * W2;

                        // pc[0] and nx[0] were just reset, so the widths at the far end include
                        // the start's widened extent.
                        W1 = Width;
                        W2 = -Width;
                        W1 = Math.Max(W1, v4 * (pc[0] - P2));
                        W2 = Math.Min(W2, v4 * (nx[0] - P2));
                        pc[1] = P2 + v4 * W1;
                        nx[1] = P2 + v4 * W2;
                    }
                }
                else
                {
                    //一个连续梁绘制左右端点

                    Line2d TM = SLine;
                    Act_RT(pc, TM);
                    Act_RT(nx, TM);
                    TM = ELine;
                    Act_RE(pc, TM);
                    Act_RE(nx, TM);
                }
            }

            // Reversing nx makes pc followed by nx one loop around the support.
            List<Point2d> ipts = new List<Point2d>();
            nx.Reverse();
            ipts.AddRange(pc);
            ipts.AddRange(nx);
            return ipts;
        }
        /// <summary>
        /// Reads in the order WriteFile writes: base data, then a version byte that gates the flag,
        /// then a mask byte. Bits 128, 64, 32, 16 and 8 of the mask gate the left, right, left
        /// haunch, right haunch and label texts.
        /// </summary>
        internal override void ReadFromFile(SnowFile f)
        {
            base.ReadFromFile(f);
            // A version byte above 0 means a flag value follows.
            int ty = f.ReadByte();
            if (ty > 0)
                mIsFengDing = f.ReadBool();
            int mask = f.ReadByte();
            // A field whose bit is clear is not assigned and keeps any earlier value.
            if ((mask & 128) == 128)
                mZuoTxt = f.ReadText(VerClass.TextEncoding);
            if ((mask & 64) == 64)
                mYouTxt = f.ReadText(VerClass.TextEncoding);
            if ((mask & 32) == 32)
                mZuoYeTxt = f.ReadText(VerClass.TextEncoding);
            if ((mask & 16) == 16)
                mYouYeTxt = f.ReadText(VerClass.TextEncoding);
            if ((mask & 8) == 8)
                mBeiZhu = f.ReadText(VerClass.TextEncoding);
        }
        /// <summary>
        /// Reads a compact form. This pillar starts at pt, a 32-bit length follows, and pt is
        /// advanced that far along the X axis so the next reader starts where this one ends; for
        /// example, (0,0) with 3000 becomes (3000,0). Both side texts follow without a mask.
        /// </summary>
        internal void ReadGeometry(SnowFile f, ref Point2d pt)
        {
            startPoint = new BasePoint(pt);
            int len = f.ReadInt32();
            pt = pt + Vector2d.XAxis * len;
            mZuoTxt = f.ReadText(VerClass.TextEncoding);
            mYouTxt = f.ReadText(VerClass.TextEncoding);
        }
        /// <summary>
        /// Writes version byte 1 and the flag, then the mask, then only the non-empty texts, in the
        /// order ReadFromFile reads them.
        /// </summary>
        public override void WriteFile(SnowFile f, bool IsWriteRooModel = false)
        {
            base.WriteFile(f, IsWriteRooModel);
            f.WriteByte(1);
            f.WriteBool(mIsFengDing);
            byte mask = 0;
            if (!string.IsNullOrEmpty(mZuoTxt))
                mask |= 128;
            if (!string.IsNullOrEmpty(mYouTxt))
                mask |= 64;
            if (!string.IsNullOrEmpty(mZuoYeTxt))
                mask |= 32;
            if (!string.IsNullOrEmpty(mYouYeTxt))
                mask |= 16;
            if (!string.IsNullOrEmpty(mBeiZhu))
                mask |= 8;
            f.WriteByte(mask);
            if ((mask & 128) == 128)
                f.WriteText(mZuoTxt, VerClass.TextEncoding);
            if ((mask & 64) == 64)
                f.WriteText(mYouTxt, VerClass.TextEncoding);
            if ((mask & 32) == 32)
                f.WriteText(mZuoYeTxt, VerClass.TextEncoding);
            if ((mask & 16) == 16)
                f.WriteText(mYouYeTxt, VerClass.TextEncoding);
            if ((mask & 8) == 8)
                f.WriteText(mBeiZhu, VerClass.TextEncoding);
        }
        /// <summary>
        /// Moves the run onto an offset line. The midline is shifted by minus half the left ridge's
        /// width, or the right ridge's width if there is no left ridge, and each segment's start is
        /// set to the next shifted point.
        /// </summary>
        public override void MovePoint()
        {
            var ipts = GetMidPoint();
            int Wid = 0;
            Ridge Ridge = LeftRidge;
            if (Ridge == null)
                Ridge = RightRidge;
            // Example: a 300 wide ridge gives Wid = -150.
            Wid = -Ridge.Width / 2;
            ipts = ipts.OffsetPolyline(Wid).ToList();
            // ipts[0] belongs to FristPillar while this walk starts at this instance, so the
            // points line up when this instance is the first pillar.
            var Run = this;
            int i = 0;
            while (true)
            {
                var bp = Run.startPoint;
                bp.Point = ipts[i];
                Run.startPoint = bp;
                i++;
                // At a free end, the end BasePoint takes the last shifted point.
                if (Run.RightObject is BasePoint)
                {
                    bp = (BasePoint)Run.RightObject;
                    bp.Point = ipts.Last();
                    Run.RightObject = bp;
                    break;
                }
                if (Run.RightObject is Ridge)
                {
                    //在梁上有支座时需要更新下梁的线以解决梁穿过支座的现象。
                    Run.RightRidge.MovePoint();
                    break;
                }
                Run = (Pillar)Run.RightObject;
            }
        }

        /// <summary>
        /// Midline of the run: the first pillar's Start and End, then the End of each following
        /// pillar, so n pillars give n + 1 points.
        /// </summary>
        public List<Point2d> GetMidPoint()
        {
            var pi = FristPillar;
            var ipts = new List<Point2d> { pi.Start, pi.End };
            while (true)
            {
                if (pi.RightObject == null) break;
                if (pi.RightObject is BasePoint) break;
                if (pi.RightObject is Ridge) break;
                if (pi.RightObject is Pillar)
                {
                    pi = (Pillar)pi.RightObject;
                    ipts.Add(pi.End);
                    continue;
                }

            }
            return ipts;
        }
        /// <summary>
        /// Element 1 of data is cast to the side code for SetText, matching the {Position, 1} and
        /// {Position, 2} arrays built in Draw.
        /// </summary>
        public override void ReceiveInput(string txt, object data)
        {
            int p = (int)((object[])data)[1];
            SetText(txt, p, true);
        }
        /// <summary>
        /// Adds grips for the run from its first pillar: a text grip and a cut grip for each side
        /// that has a ridge, extension and angle grips at free ends, and a node grip per midline
        /// point.
        /// </summary>
        internal override void GetGripPoints(IGripList grips)
        {
            var FP = FristPillar;
            if (!Equals(FP))
                return;

            var PL = GetMidPoint();
            var LP = LastPillar;
            Ridge RRD = FP.LeftRidge;
            Ridge RRC = LP.RightRidge;

            bool zy = view.IsFoundationBeam;
            if (RRD != null)
            {
                bool b = false;
                Vector2d v0 = RRD.GetReadN(ref b);
                Vector2d v1 = v0.Rotate90();
                double Width = RRD.Width * 0.5;
                Point2d pt = Start + v1 * Width * (zy ? -1 : 1);
                if (startPoint.Angle != 0)
                {
                    Line2d L1 = new Line2d(pt, v0);
                    Line2d L2 = SLine;
                    pt = L1.IntersectPoint(L2);
                }
                // w runs from the anchor to the first midline point. The grip line spans the
                // anchor and anchor + 2w, in an order that depends on whether this is a foundation
                // beam.
                Vector2d w = PL[0] - pt;
                Point2d[] ipts = null;
                if (zy)
                {
                    ipts = new Point2d[] { pt + w * 2, pt };
                    pt = pt - v1 * 30 - v0 * 200;
                }
                else
                {
                    ipts = new Point2d[] { pt, pt + w * 2 };
                    pt = pt + v1 * 30 - v0 * 200 * (b ? -1 : 1);
                }
                // Text grips sit 30 across and 200 along the ridge from the anchor. The last
                // argument, 1 or 2, is the same side code SetText takes.
                grips.Add(pt, new object[] { FP.Position }, 1);
                grips.Add(ipts[0], new object[] { FP.Position, 2}, ipts,true);
            }
            if (RRC != null)
            {
                bool b = false;
                Vector2d v0 = RRC.GetReadN(ref b);
                Vector2d v1 = v0.Rotate90();
                double Width = RRC.Width * 0.5;
                Point2d pt = RRC.Start + v1 * Width * (zy ? -1 : 1);
                if (RRC.startPoint.Angle != 0)
                {
                    Line2d L1 = new Line2d(pt, v0);
                    Line2d L2 = RRC.SLine;
                    pt = L1.IntersectPoint(L2);
                }
                if (zy)
                    pt = pt - v1 * 30 + v0 * 200;
                else
                    pt = pt + v1 * 30 + v0 * 200 * (b ? -1 : 1);
                grips.Add(pt, new object[] { Position }, 2);
            }
            // With a free end on the right, two grips are added: one on ELine, half the left width
            // off the end point (data {Position, 3}), and an extension grip of type 8, 100 beyond
            // the end along the last segment.
            if (RRC == null && RRD != null)
            {
                int Width = RRD.Width / 2;
                Point2d p = PL.Last() + ELine.Vector * Width;
                Vector2d v1 = (PL.Last()- p) * 2;
                grips.Add(p, new object[] { Position, 3 });
                p = PL.Last();
                grips.Add(p + (p - PL[PL.Count - 2]).Normal() * 100, new object[] { Position, 8,p }, 8);
            }
            // A free start mirrors this with an SLine grip (data {Position, 2}) and a type 5 grip
            // 100 before the first point.
            if (RRD == null && RRC != null)
            {
                int Width = RRC.Width / 2;
                grips.Add(Start + SLine.Vector * Width, new object[] { Position, 2 });
                Point2d p = PL[0];
                grips.Add(p + (p - PL[1]).Normal() * 100, new object[] { Position, 5, p }, 5);
            }
            // Node grips carry their index as the third data entry, which MoveGripPoints case 1
            // reads. The last point is left out when a ridge follows the run.
            int len = PL.Count - (RRC == null ? 0 : 1);
            for (int i = 0; i < len; i++)
            {
                grips.Add(PL[i], new object[] { Position, 1, i });
            }
        }
        /// <summary>
        /// A positive OtherType means a text grip: the text read from the grip replaces that side
        /// through SetText, and blank text changes nothing.
        /// </summary>
        internal override void MoveGripPoints(IGrip g, object obj)
        {
            //移动文本
            if (g.OtherType > 0)
            {
                string txt = g.GetYuanWeiTxt(obj);
                if (string.IsNullOrWhiteSpace(txt))
                    return;
                SetText(txt, g.OtherType);
                return;
            }
            var v = GetNormal();
            switch (g.MType)
            {
                // Moves node k of the run, then removes pillars that the move made redundant.
                case 1://移动未移动节点
                    RooBase r = this;
                    var k = (int)((object[])((GLGrip)g).mGrip.Data)[2];
                    var IsEnd = false;
                    // Steps k times to the right. Meeting a BasePoint marks the end node and stops
                    // advancing while k keeps counting down.
                    while (k-- > 0)
                    {
                        if (r.RightObject is BasePoint)
                            IsEnd = true;
                        else if (r.RightObject is Pillar)
                            r = r.RightObject as Pillar;
                    }
                    // The end node moves the end BasePoint; any other node moves that pillar's
                    // startPoint.
                    if (IsEnd)
                        r.RightObject = r.mEnd.Copy(g.Point);
                    else
                        r.startPoint = r.startPoint.Copy(g.Point);
                    // With fewer than two objects in the view, the cleanup and RefreshPositions
                    // are skipped.
                    if (r.view.Count < 2)
                        break;
                    //如果检测到一端的梁段近似与另一端共线，去除这个点
                    var sp = r.Start;
                    // End node: if it came within 5 of its segment's start, the segment is
                    // dropped. Otherwise, if the new last segment is within about 5 degrees of the
                    // pillar before it (|dot| > 0.996), that pillar takes over the end.
                    if (IsEnd)
                    {
                        if (GeometryHelpers.IsNear2d(sp, g.Point, 5))
                        {
                            r = (RooBase)r.LeftObject;
                            r.RightObject = ((RooBase)r.RightObject).mEnd;
                        }
                        else if (r.LeftObject is Pillar)
                        {
                            var L = (Pillar)r.LeftObject;
                            if (Math.Abs(L.GetNormal() * (g.Point - sp).Normal()) > 0.996)
                                L.RightObject = r.RightObject;
                        }
                    }
                    else
                    {
                        // Start node of a pillar with no left object: moving it onto the pillar's
                        // own end drops the pillar. Moving it in line with the next pillar links
                        // past that pillar instead.
                        var ep = r.End;
                        if (r.LeftObject == null)
                        {
                            if (GeometryHelpers.IsNear2d(ep, g.Point, 5))
                            {
                                if (r.RightObject is BasePoint)
                                    ((RooBase)r.LeftObject).RightObject = r.RightObject;
                                else
                                {
                                    RooBase l = (RooBase)r.RightObject;
                                    l.LeftObject = null;
                                    // If the dropped pillar was view.head, its right neighbour
                                    // becomes the new head.
                                    if (Equals(view.head))
                                        view.head = l;
                                }
                            }
                            else if (r.RightObject is Pillar)
                            {
                                var L = (Pillar)r.RightObject;
                                if (Math.Abs(L.GetNormal() * (g.Point - ep).Normal()) > 0.996)
                                {
                                    r.RightObject = L.RightObject;
                                    if (L.RightObject is RooBase)
                                        ((RooBase)L.RightObject).LeftObject = r;
                                }
                            }

                        }
                        else
                        {
                            // Inner node: the pillar is dropped when the node lands within 5 of
                            // the previous start or of its own end, or when the previous pillar is
                            // collinear with it. Otherwise it merges with a collinear next pillar.
                            RooBase rb = (RooBase)r.LeftObject;
                            if (GeometryHelpers.IsNear2d(rb.Start, g.Point, 5) || GeometryHelpers.IsNear2d(r.End, g.Point, 5)
                                || (rb is Pillar && Math.Abs(rb.GetNormal() * r.GetNormal()) > 0.996))
                            {
                                if (r.RightObject is RooBase)
                                {
                                    RooBase R = (RooBase)r.RightObject;
                                    rb.RightObject = R;
                                    R.LeftObject = rb;
                                }
                                else
                                    rb.RightObject = r.RightObject;
                            }
                            //合并两相邻附加中间支点。
                            else if (r.RightObject is Pillar && Math.Abs(((RooBase)r.RightObject).GetNormal() * r.GetNormal()) > 0.996)
                            {
                                RooBase r_n = (RooBase)r.RightObject;
                                r.RightObject = r_n.RightObject;
                                if (r_n.RightObject is RooBase)
                                    ((RooBase)r_n.RightObject).LeftObject = r;
                            }

                        }
                    }
                    // A pending error message is cleared and the view colour reset before
                    // positions are recomputed.
                    if (!string.IsNullOrEmpty(view.ErrorMsg))
                    {
                        view.ErrorMsg = null;
                        view.Color = VerClass.WhiteBackground;
                    }
                    view.head.RefreshPositions();
                    break;
                // Start cut grip: the angle between the rotated normal and the direction to the
                // grip point, from the % operator, goes into a copy of the first pillar's
                // startPoint.
                case 2:
                    var fp = FristPillar;
                    var v1 = (g.Point - fp.Start).Normal();
                    double ag = v.Rotate90() % v1;
                    FristPillar.startPoint = FristPillar.startPoint.Copy(ag);
                    break;
                // The end cut works the same way, but only at a free end, replacing the end
                // BasePoint with Copy(ag1).
                case 3:
                    var lp1 = LastPillar;
                    if (lp1.RightObject is BasePoint)
                    {
                        var v2 = (g.Point - lp1.End).Normal();
                        double ag1 = v.Rotate90() % v2;
                        lp1.RightObject = ((BasePoint)lp1.RightObject).Copy(ag1);
                    }
                    break;
            }
        }
        /// <summary>
        /// Adds one RidgeGrip at the middle of each pillar's segment, numbered from 0 along the
        /// run. Its third argument is -1 for a pillar with no left object; otherwise it is 1 if the
        /// pillar ends at a BasePoint and 0 if not.
        /// </summary>
        internal override void AddGrips(List<Grip> List)
        {
            var FP = FristPillar;
            if (!Equals(FP))
                return;

            int i = 0;
            while (true)
            {
                if (FP == null) return;
                int lt = -1;
                if (FP.LeftObject != null)
                    lt = FP.RightObject is BasePoint ? 1 : 0;
                Point2d JieDian1 = FP.Start;
                Point2d JieDian2 = FP.End;
                List.Add(new RidgeGrip(JieDian1.Mid(JieDian2), new object[] { Position, i }, lt, JieDian1, JieDian2));
                if (FP.RightObject is Ridge || FP.RightObject is BasePoint)
                    return;
                FP = (Pillar)FP.RightObject;
                i++;
            }
        }

        /// <summary>
        /// Applies a grip drag by changing the chain. A RidgeGrip with its label shown adds a
        /// Ridge: before view.head for Direction -1, otherwise after the rightmost object, from
        /// SecondAnchor to the dragged point.
        /// </summary>
        internal override void ApplyGripOffset(Grip g, Vector3d offset)
        {
            if (g is RidgeGrip)
            {
                var BSG = (RidgeGrip)g;
                if (BSG.IsLabelShown)
                {
                    Point2d pt = (g.Point + offset).To2d();
                    if (BSG.Direction == -1)
                    {
                        RooBase RT = view.head;
                        Ridge ld = new Ridge(pt, view);
                        ld.RightObject = RT;
                        RT.LeftObject = ld;
                        view.head = ld;
                    }
                    else
                    {
                        RooBase fp = view.head.FindRightmost();
                        Ridge ld = new Ridge(BSG.SecondAnchor, view);
                        ld.RightObject = new BasePoint(pt);
                        fp.RightObject = ld;
                        ld.LeftObject = fp;
                    }
                }
                else
                {
                    // Otherwise the grip's index picks a pillar of the run, and a new Pillar at
                    // the dragged point is inserted after it with both neighbours relinked.
                    // Reaching a BasePoint before the index runs out ends the call with no change.
                    var index = (int)((object[])BSG.Data)[1];
                    Pillar pi = this;
                    while (index > 0)
                    {
                        if (pi.RightObject is BasePoint)
                            return;
                        if (pi.RightObject is Pillar)
                            pi = pi.RightObject as Pillar;
                        index--;
                    }
                    object obj = pi.RightObject;
                    Pillar np = new Pillar((g.Point + offset).To2d(), view);
                    pi.RightObject = np;
                    np.LeftObject = pi;
                    if (obj is BasePoint)
                        np.RightObject = obj;
                    else if (obj != null)
                    {
                        np.RightObject = obj;
                        ((RooBase)obj).LeftObject = np;
                    }
                }
            }
            else if (g is AddEditGrip)
            {
                AddEditGrip A = (AddEditGrip)g;
                Point2d pt = (A.Point + offset).To2d();
                // Type 5 prepends a Ridge before view.head, and type 8 turns the free end into a
                // Ridge reaching the dragged point. Drops within 50 of the current end are
                // ignored.
                if (A.Type == 5)
                {
                    if (GeometryHelpers.IsNear2d(pt, view.head.Start, 50))
                        return;
                    Ridge ld = new Ridge(pt, view);
                    ld.RightObject = view.head;
                    view.head.LeftObject = ld;
                    view.head = ld;
                }
                else if (A.Type == 8)
                {
                    Pillar np = LastPillar;
                    BasePoint bp = (BasePoint)np.RightObject;
                    if (GeometryHelpers.IsNear2d(pt, bp.Point, 50))
                        return;
                    Ridge ld = new Ridge(bp, view);
                    np.RightObject = ld;
                    ld.LeftObject = np;
                    ld.RightObject = new BasePoint(pt);
                }
            }
            // Positions are recomputed after any change that reaches this point.
            view.head.RefreshPositions();
        }
        /// <summary>
        /// True when this pillar is not the last of its run, or when the two adjoining ridges are
        /// not parallel, meaning |dot| below 0.9996 (about 1.6 degrees). Otherwise false, including
        /// a last pillar with a missing ridge on either side.
        /// </summary>
        internal bool NeedsBreak()
        {
            Pillar PL = this;
            Pillar PR = LastPillar;
            if (!PL.Equals(PR))
                return true;
            Ridge CTL = LeftRidge;
            Ridge CTR = RightRidge;
            if (CTL != null && CTR != null)
                return Math.Abs(CTL.GetNormal() * CTR.GetNormal()) < 0.9996;

            return false;
        }
        /// <summary>
        /// Adds the run's midline to allPts. When GLType is positive, it also adds the outline at
        /// half the wider ridge width plus JiaKuan and reports that half width through MaxWidth;
        /// otherwise MaxWidth is left untouched. Example: ridges 300 and 250 with JiaKuan 50 give
        /// MaxWidth 200.
        /// </summary>
        public void GetDrawPts(List<List<Point2d>> allPts, IGarvoriaType GLType, bool IsLeft, int JiaKuan, ref int MaxWidth)
        {
            var ipt = GetMidPoint();
            allPts.Add(ipt);

            int LeftWidth = 0, RightWidth = 0;
            Ridge RRD = FristPillar.LeftRidge;
            Ridge RRC = LastPillar.RightRidge;

            if (RRD != null) LeftWidth = RRD.Width;
            if (RRC != null) RightWidth = RRC.Width;

            if ((int)GLType > 0)
            {
                MaxWidth = Math.Max(LeftWidth, RightWidth) / 2 + JiaKuan;
                var pc = ipt.OffsetPolyline(MaxWidth).ToList();
                var nx = ipt.OffsetPolyline(-MaxWidth).ToList();
                Action<List<Point2d>, Line2d> Act_RT = (p, L) =>
                {
                    Line2d d = new Line2d(p[1], p[0]);
                    p[0] = d.IntersectPoint(L);
                };
                Action<List<Point2d>, Line2d> Act_RE = (p, L) =>
                {
                    Line2d d = new Line2d(p[p.Count - 2], p[p.Count - 1]);
                    p[p.Count - 1] = d.IntersectPoint(L);
                };

                //绘制左右支座端点
                Point2d P1 = Start;
                Point2d P2 = End;
                var v = (End - Start).Normal();
                // The end cuts follow the single-segment rules of GetDrawPoints, applied here
                // whatever the number of midline points.
                if (RRD != null && RRC != null)
                {
                    Vector2d v1 = RRD.GetNormal();
                    Vector2d v2 = RRC.GetNormal();
                    Vector2d v4 = v1.Rotate90();
                    bool done = false;
                    if (Math.Abs(v1 * v2) > 0.999)
                    {
                        //Do Nothing
                    }
                    //右支座偏移
                    else if (Math.Abs(v2 * v) > 0.999)
                    {
                        v4 = v2.Rotate90();
                    }
                    //左支座偏移
                    else if (Math.Abs(RRD.GetNormal() * v) < 0.999)
                    {
                        Act_RT(pc, SLine);
                        Act_RT(nx, SLine);
                        Act_RE(pc, ELine);
                        Act_RE(nx, ELine);
                        done = true;  //,偏移不同方向,无需考虑梁宽
                    }
                    if (!done)
                    {
                        Line2d Mirror1 = new Line2d(P1, v4);
                        Line2d Mirror2 = new Line2d(P2, v4);
                        Act_RT(pc, Mirror1);
                        Act_RT(nx, Mirror1);
                        Act_RE(pc, Mirror2);
                        Act_RE(nx, Mirror2);
                        double W1 = MaxWidth;
                        double W2 = -MaxWidth;
                        W1 = Math.Max(W1, v4 * (pc[1] - P1));
                        W2 = Math.Min(W2, v4 * (nx[1] - P1));
                        pc[0] = P1 + v4 * W1;
                        nx[0] = P1 + v4 * W2;
                        W1 = MaxWidth;
                        W2 = -MaxWidth;
                        W1 = Math.Max(W1, v4 * (pc[0] - P2));
                        W2 = Math.Min(W2, v4 * (nx[0] - P2));
                        pc[1] = P2 + v4 * W1;
                        nx[1] = P2 + v4 * W2;
                    }
                }
                else
                {
                    //一个连续梁绘制左右端点
                    Line2d TM = SLine;
                    Act_RT(pc, TM);
                    Act_RT(nx, TM);
                    TM = ELine;
                    Act_RE(pc, TM);
                    Act_RE(nx, TM);
                }
                var ipts = new List<Point2d>();
                nx.Reverse();
                ipts.AddRange(pc);
                ipts.AddRange(nx);
                allPts.Add(ipts);
            }
        }

        /// <summary>
        /// Hit test: true when IsWithinSegmentBounds places the point within 10 of any midline
        /// segment.
        /// </summary>
        internal override bool ContainsPoint(Point2d Point)
        {
            var pt = GetMidPoint();
            for (int i = 1; i < pt.Count; i++)
            {
                var sl = new SegmentLine2d(pt[i - 1], pt[i]);
                if (StaticDebugClass.IsWithinSegmentBounds(sl, Point, 10))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Length of the part lying in the X window from iaa[0] to iaa[1]; with no window, the
        /// result is Length.
        /// </summary>
        internal double GetVisibleLength(int[] iaa)
        {
            if (iaa == null)
                return Length;

            // A window covering Start.X through Start.X + ILength returns the full Length.
            if (iaa[0] <= Start.X
                && iaa[1] >= Start.X + ILength)
                return Length;


            // Otherwise the overlap of the window with the span is returned. Example: Start.X
            // 1000, Length 3000 and a window from 2000 to 5000 give 4000 - 2000 = 2000. A window
            // from 5000 to 6000 misses the span and gives -1000.
            double sp = Math.Max(iaa[0], Start.X);
            double ep = Math.Min(iaa[1], Start.X + Length);
            return ep - sp;
        }

    }
}
