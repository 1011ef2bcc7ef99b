/*
 * Collects consecutive parallel PuddleLine segments into one group and turns each finished group
 * into a single SteelLine, which it hands to the AddSteel callback. A line joins the group only if
 * it shares direction, JB, layer, second number and end types with the group. From the third line
 * on, Add defers to AddByTrend, which compares how every length changes from line to line. When
 * that trend breaks but the new line's lengths stay within 10 of the last line's, the group
 * without its last line is emitted through NewSteel, and a fresh group starts from the last two
 * lines. NewSteel builds the steel's two ends through WgEnd, which encodes the end type and
 * lengths as text.
 */
namespace EvroZo
{
    using System;
    using System.Collections.Generic;
    using Grand;
    using System.Linq;
    using System.Windows.Forms;
    using System.Drawing;

    public class LineGroup
    {
        /// <summary>
        /// The current group in the order its lines were accepted; the first entry sets what is
        /// compatible, and the first and last entries shape the emitted steel.
        /// </summary>
        public List<PuddleLine> PS;
        /// <summary>
        /// Called once for each NewSteel call that finds a non-empty group.
        /// </summary>
        public Action<SteelLine> AddSteel;
        public int SL;
        public LineGroup(Action<SteelLine> ad)
        {
            PS = new List<PuddleLine>();
            SL = 1;
            AddSteel = ad;
        }
        /// <summary>
        /// Returns false when p belongs in another group; a rejected line is not stored, so the
        /// caller decides what to do with it.
        /// </summary>
        public bool Add(PuddleLine p)
        {
            if (PS.Count == 0)
            {
                PS.Add(p);
                return true;
            }
            if (p.isX != PS[0].isX || p.JB != PS[0].JB || p.Layer != PS[0].Layer)
                return false;

            // Number[1] must match, and Number[0] may run at most 2 past the last line's, so a
            // last value of 5 accepts up to 7; smaller values are not rejected here.
            if (p.Number[1] != PS[0].Number[1] || p.Number[0] > PS[PS.Count - 1].Number[0] + 2)
                return false;

            // Only the first entry of each end-type array is compared, and only against the most
            // recent line.
            if (p.LWgType[0] != PS.Last().LWgType[0] || p.RWgType[0] != PS.Last().RWgType[0])
                return false;

            // A trend needs two earlier lines, so the second line joins without a trend check.
            if (PS.Count < 2)
            {
                PS.Add(p);
                return true;
            }
            return AddByTrend(p);
        }
        /// <summary>
        /// Compares each length's step from the second-last line to the last line (v12) with its
        /// step from the last line to the new one (v3).
        /// </summary>
        private bool AddByTrend(PuddleLine a)
        {
            var a1 = PS[PS.Count - 2].Lens();
            var a2 = PS[PS.Count - 1].Lens();
            var a3 = a.Lens();
            for (int i = 0; i < a1.Length; i++)
            {
                var v12 = a2[i] - a1[i];
                var v3 = a3[i] - a2[i];
                // A break is a step change above 11 or a reversal of direction; lengths 100, 110,
                // 125 give v12=10 and v3=15 and continue, while 100, 110, 105 reverse.
                if (Math.Abs(v3 - v12) > 11 || (v12 > 0 && v3 < 0) || (v12 < 0 && v3 > 0))
                {
                    bool b = true;
                    // After a break the new line is kept only if every length is within 10 of the
                    // last line's, as 105 is against 110 above; otherwise it is rejected.
                    for (int j = 0; j < a1.Length; j++)
                    {
                        if (Math.Abs(a3[j] - a2[j]) > 10)
                        {
                            b = false;
                            break;
                        }
                    }
                    if (b)
                    {
                        // The last line is held back and the rest is emitted as one steel; the
                        // last line then restarts the group together with the new one, so the
                        // trend is judged afresh.
                        var p = PS[PS.Count - 1];
                        PS.RemoveAt(PS.Count - 1);
                        NewSteel();
                        PS.Clear();
                        PS.Add(p);
                        PS.Add(a);
                        return true;
                    }
                    else
                        return false;
                }
            }
            PS.Add(a);
            return true;
        }
        /// <summary>
        /// Emits the current group as one steel without clearing PS; a caller that continues must
        /// clear it, as AddByTrend does.
        /// </summary>
        public void NewSteel()
        {
            if (PS.Count == 0)
                return;
            SteelLine v = null;
            SL_2JB_2ZJ id = new SL_2JB_2ZJ(PS.Count, PS[0].JB.JB, PS[0].JB.ZJ, JB.UNKNOW, ZJ.UNKNOW);
            // A single line is used as it is; otherwise the steel runs from the midpoint of the
            // first and last start points to the midpoint of the first and last end points.
            if (PS.Count == 1)
                v = new SteelLine(id, PS[0].SPt.To2d(), PS[0].EPt.To2d(), 0.5);
            else
            {
                var l1 = new SegmentLine2d(PS[0].SPt.To2d(), PS[PS.Count - 1].SPt.To2d());
                var l2 = new SegmentLine2d(PS[0].EPt.To2d(), PS[PS.Count - 1].EPt.To2d());
                var pt1 = l1.MidPoint;
                var pt2 = l2.MidPoint;
                v = new SteelLine(id, pt1, pt2, 0.5);
                var len0 = PS[0].Len;
                var len1 = PS[PS.Count - 1].Len;
                // Differing end lengths such as 1000 and 1030 are recorded as two custom lengths;
                // a difference of 20 or less is ignored.
                if (Math.Abs(len0 - len1) > 20)
                {
                    v.CustomLen_1 = (uint)len0;
                    v.CustomLen_2 = (uint)len1;
                }
            }
            v.LEnd = WgEnd(true);
            v.REnd = WgEnd(false);
            v.Layer = PS[0].Layer;
            // Layer must not be null here, since Contains is called on it.
            v.Color = v.Layer.Contains("2-1Y") ? Color.Red : Color.Magenta;
            AddSteel(v);
        }
        /// <summary>
        /// Describes one end of the group from the first line's end type and lengths; isL picks the
        /// start side, otherwise the end side is used. Returns null for an empty group, for type 0,
        /// or for any type code not handled below.
        /// </summary>
        public SteelEnd WgEnd(bool isL)
        {
            if (PS.Count == 0)
                return null;
            var t = isL ? PS[0].LWgType : PS[0].RWgType;
            if (t[0] == 0)
                return null;
            var len1 = isL ? PS[0].SLens() : PS[0].ELens();
            var len2 = isL ? PS[PS.Count - 1].SLens() : PS[PS.Count - 1].ELens();
            if (t[0] == 2 || t[0] == 4)
            {
                // A last-line length is written only if it differs from the first line's by more
                // than 25, otherwise 0 is written; 300 and 340 give d2=340. The pieces are joined
                // with no separator.
                var d2 = Math.Abs(len1[0] - len2[0]) > 25 ? len2[0] : 0;
                return SteelEnd.NewEnd(string.Format("M[{0}{1}{2}]", t[1], len1[0], d2));
            }
            if (t[0] == 8 || t[0] == 12)
            {
                var d2 = Math.Abs(len1[0] - len2[0]) > 25 ? len2[0] : 0;
                var d3 = Math.Abs(len1[1] - len2[1]) > 25 ? len2[1] : 0;
                return SteelEnd.NewEnd(string.Format("T[{0}{1}{2}{3}]", len1[0], d2, len1[1], d3));
            }
            if (t[0] == 6)
            {
                var d2 = Math.Abs(len1[0] - len2[0]) > 25 ? len2[0] : 0;
                var d3 = Math.Abs(len1[1] - len2[1]) > 25 ? len2[1] : 0;
                return SteelEnd.NewEnd(string.Format("J[{0}{1}{2}{3}{4}]", t[1], len1[0], d2, len1[1], d3));
            }
            if (t[0] == 14)
            {
                var d2 = Math.Abs(len1[0] - len2[0]) > 25 ? len2[0] : 0;
                var d3 = Math.Abs(len1[1] - len2[1]) > 25 ? len2[1] : 0;
                return SteelEnd.NewEnd(string.Format("Q[{0}{1}{2}{3}{4}]", t[1], len1[0], d2, len1[1], d3));
            }
            if (t[0] == 61)
            {
                var d2 = Math.Abs(len1[0] - len2[0]) > 25 ? len2[0] : 0;
                var d3 = Math.Abs(len1[1] - len2[1]) > 25 ? len2[1] : 0;
                var d4 = Math.Abs(len1[2] - len2[2]) > 25 ? len2[2] : 0;
                // The third length is written negated here, unlike the C form below.
                return SteelEnd.NewEnd(string.Format("WJ[{0}{1}{2}{3}{4}{5}{6}]", t[1], len1[0], d2, len1[1], d3, -len1[2], d4));
            }
            if (t[0] == 16)
            {
                var d2 = Math.Abs(len1[0] - len2[0]) > 25 ? len2[0] : 0;
                var d3 = Math.Abs(len1[1] - len2[1]) > 25 ? len2[1] : 0;
                var d4 = Math.Abs(len1[2] - len2[2]) > 25 ? len2[2] : 0;
                return SteelEnd.NewEnd(string.Format("C[{0}{1}{2}{3}{4}{5}{6}]", t[1], len1[0], d2, len1[1], d3, len1[2], d4));
            }

            return null;
        }
    }
}
