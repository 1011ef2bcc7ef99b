/*
 * Repeatedly asks the user to select drawing entities and pick one or more segments, then adds a
 * SteelLine entity and removes the helper entities it used. In each round, CollectEntities sorts
 * the selection: long straight segments merge into groups of parallel lines, short open polylines
 * become outline candidates, and texts and dimensions become width, spec or other TextItems. The
 * group with the most lines (Groups.At(0)) sets the frame. The picked segments give BarCount
 * through CountBars, and outlines and width texts decide which sides get a width for AddCoverBar.
 * Record then commits the new and removed entities in one recorded edit, and Compute stops once a
 * round returns false.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace EvroZo
{
    /// <summary>
    /// Apart from the PinBanJinControl settings it reads, each round's state lives in a Data
    /// instance passed between the helpers; the class's own field is isLianXu, which keeps its
    /// value across rounds and calls.
    /// </summary>
    public static class FloorComputeToolA
    {
        //盖筋生成工具
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Compute(Snow.Editor ed)
        {
            while (ComputeOnce(ed));
        }

        /// <summary>
        /// When set, the point-picking loop in ComputeOnce repeats, so one round can take several
        /// segments; when clear, a round takes at most one.
        /// </summary>
        private static bool isLianXu;

        public static bool IsLianXu { [MethodImpl(MethodImplOptions.NoInlining)] get { return isLianXu; } [MethodImpl(MethodImplOptions.NoInlining)] set { isLianXu = value; } }

        /// <summary>
        /// Returns false to end Compute's loop, when the selection is cancelled or no segment was
        /// picked, and true in every other case, including rounds that draw nothing, so the user is
        /// prompted again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ComputeOnce(Snow.Editor ed)
        {
            var pes = ed.SelectEntityS("\n选择盖筋标高线(双JY外框线或随便JJ的多段线)");
            if (pes.Status != PromptStatus.OK)
            {
                return false;
            }
            // A cancelled point prompt ends picking but keeps the segments already taken; each
            // segment's extent along the main group's direction later feeds the bar count.
            var pts = new List<SegmentLine2d>();
            do
            {
                var pp1 = ed.GetPoint("\n盖筋起点");
                if (pp1.Status != PromptStatus.OK)
                {
                    break;
                }
                var pp2 = ed.GetPoint("\n盖筋终点", pp1.Value);
                if (pp2.Status != PromptStatus.OK)
                {
                    break;
                }
                pts.Add(new SegmentLine2d(pp1.Value.To2d(), pp2.Value.To2d()));
            }
            while (IsLianXu);
            if (pts.Count == 0)
            {
                return false;
            }
            // Data's constructor seeds Spec from PinBanJinControl.GSpec, so a spec text found
            // during collection or by ResolveSpec only overrides that default.
            var d = new Data();
            CollectEntities(pes.Value, d);
            d.Groups.Sort();
            // After Sort, group 0 has the most parallel lines and must have at least two;
            // otherwise the round ends without changes, but Compute keeps looping.
            if (d.Groups.Count() == 0 || d.Groups.At(0).Count() < 2)
            {
                return true;
            }
            // Must run after CollectEntities so the text lists are filled; it may replace Spec and
            // sets the preset LeftWidth and RightWidth used as fallbacks below.
            d.ResolveSpec();
            var l0 = d.Groups.At(0);
            var hds = new List<int>();
            foreach (var p in pts)
            {
                // Projects each segment onto the group direction, so only its extent along the
                // lines counts. For example, (0,0) to (300,1000) with the group along Y gives
                // 1000. The int cast truncates, and extents not above Spec.JJ are dropped.
                int h = (int)Math.Abs(l0.Dir * (p.EndPoint - p.StartPoint));
                if (h > d.Spec.JJ)
                {
                    hds.Add(h);
                }
            }
            // Sums a count over all kept extents; if none survive, BarCount stays 0 and the round
            // returns without drawing.
            d.CountBars(hds);
            if (d.BarCount == 0)
            {
                return true;
            }
            // This perpendicular is the same one TryMerge uses for ParallelLine.Offset from the
            // same origin, so text Along values and line offsets share one axis and are compared
            // directly below.
            var DirX = -l0.Dir.Rotate90();
            var p0 = l0.Origin;
            // WidthBefore and WidthAfter scan this list in order, so this sort by Along must come
            // before any of their calls.
            if (d.WidthTexts().Count > 0)
            {
                foreach (var t in d.WidthTexts())
                {
                    t.Along = DirX * (t.Position - p0);
                }
                d.WidthTexts().Sort((a, b) => { return a.Along.CompareTo(b.Along); });
            }
            {
                double hd3 = 0;
                int hd1;
                {
                    // With three lines, the outline's position decides whether the middle line is
                    // dropped or a one-sided bar is placed at once.
                    if (l0.Count() == 3)
                    {
                        int tH = FindOutline(d, ref hd3);
                        if (tH == 0)
                        {
                            // With no outline, the middle line is dropped when the two gaps are
                            // within a factor of two of each other: gaps 200 and 300 drop it, gaps
                            // 200 and 500 keep it.
                            if (l0.Gap(1) <= l0.Gap(2) && l0.Gap(1) * 2 > l0.Gap(2) || l0.Gap(1) > l0.Gap(2) && l0.Gap(1) < l0.Gap(2) * 2)
                            {
                                l0.RemoveAt(1);
                            }
                        }
                        else if (tH == 1)
                        {
                            // Removing index 1 leaves two lines, so the Count()==3 check below
                            // fails and the two-line branch handles the frame; the same happens
                            // after the removal above.
                            l0.RemoveAt(1);
                        }
                        else if (tH == 2)
                        {
                            // Outline on the start side: take the nearest width text before the
                            // first line, else the first one after it, else the preset LeftWidth;
                            // if all are 0, no bar is made.
                            hd1 = d.WidthBefore(l0.At(0).Offset);
                            if (hd1 == 0)
                            {
                                hd1 = d.WidthAfter(l0.At(0).Offset);
                            }

                            if (hd1 == 0)
                            {
                                hd1 = d.LeftWidth;
                            }

                            if (hd1 == 0)
                            {
                                return true;
                            }

                            // Passing -1 as the end-side width makes AddCoverBar give that side no
                            // width and reuse the start side's end length for it.
                            AddCoverBar(d, hd1, -1, hd3);
                            return Record(ed, d);
                        }
                        else if (tH == 3)
                        {
                            // Mirror of the start-side case: search outward from the last line
                            // first, then back before it, then fall back to the preset width.
                            hd1 = d.WidthAfter(l0.At(l0.Count() - 1).Offset);
                            if (hd1 == 0)
                            {
                                hd1 = d.WidthBefore(l0.At(l0.Count() - 1).Offset);
                            }

                            if (hd1 == 0)
                            {
                                hd1 = d.LeftWidth;
                            }

                            if (hd1 == 0)
                            {
                                return true;
                            }

                            AddCoverBar(d, -1, hd1, hd3);
                            return Record(ed, d);
                        }
                    }
                    // Three lines remain here only when no outline was found and the middle line
                    // was kept because the gaps differ by a factor of two or more.
                    if (l0.Count() == 3)
                    {
                        // The bar is placed at the midpoint of the first picked segment, measured
                        // along the lines from the group origin.
                        hd3 = l0.Dir * (pts[0].MidPoint - p0);
                        if (l0.Gap(1) < l0.Gap(2))
                        {
                            // The wider outer gap becomes the end-side width. For example, gaps
                            // 200 and 600 with Bao 30 and OutType 1 give 600 - 15 + 100 = 685.
                            // Removing index 2 then leaves the first two lines as the frame.
                            int tI2 = l0.Gap(2) - PinBanJinControl.Bao / 2;
                            if (PinBanJinControl.OutType == 1)
                            {
                                tI2 += l0.Gap(1) / 2;
                            }

                            if (PinBanJinControl.OutType == 0)
                            {
                                tI2 += l0.Gap(1) - PinBanJinControl.Bao;
                            }

                            l0.RemoveAt(2);
                            AddCoverBar(d, 0, tI2, hd3);
                        }
                        else
                        {
                            int tI1 = l0.Gap(1) - PinBanJinControl.Bao / 2;
                            if (PinBanJinControl.OutType == 1)
                            {
                                tI1 += l0.Gap(2) / 2;
                            }

                            if (PinBanJinControl.OutType == 0)
                            {
                                tI1 += l0.Gap(2) - PinBanJinControl.Bao;
                            }

                            // Here the first gap is the wider one (or they are equal), so the
                            // first line is removed and the width goes on the start side.
                            l0.RemoveAt(0);
                            AddCoverBar(d, tI1, 0, hd3);
                        }

                    }
                    else if (l0.Count() == 2)
                    {
                        // With a single width text, its position relative to the lines and to
                        // nearby outline edges picks the sides.
                        if (d.WidthTexts().Count == 1)
                        {
                            // Unlike FindOutline, only edges lying within twice the text height of
                            // the text, measured along the lines, are accepted.
                            int tH = FindOutlineNearText(d, d.WidthTexts()[0], ref hd3);
                            if (tH == 0)
                            {
                                // No matching edge: the side follows where the text lies across
                                // the lines, and the preset widths are used when the text sits
                                // between them.
                                hd3 = l0.Dir * (pts[0].MidPoint - p0);

                                int tI2 = d.WidthTexts()[0].Value();
                                if (d.WidthTexts()[0].Along < l0.At(0).Offset)
                                {
                                    AddCoverBar(d, tI2, 0, hd3);
                                }
                                else if (d.WidthTexts()[0].Along > l0.At(l0.Count() - 1).Offset)
                                {
                                    AddCoverBar(d, 0, tI2, hd3);
                                }
                                else
                                {
                                    AddCoverBar(d, d.LeftWidth, d.RightWidth, hd3);
                                }
                            }
                            else if (tH == 1)
                            {
                                // Text between the two lines with an edge spanning both: the value
                                // is split over both sides. For example, 1200 becomes 600 with
                                // MidType 0, or (1200 - 300) / 2 = 450 with a line gap of 300.
                                if (l0.At(0).Offset <= d.WidthTexts()[0].Along && d.WidthTexts()[0].Along <= l0.At(l0.Count() - 1).Offset)
                                {
                                    int tD2 = d.WidthTexts()[0].Value();
                                    if (PinBanJinControl.MidType == 0)
                                    {
                                        tD2 /= 2;
                                    }
                                    else
                                    {
                                        tD2 = (tD2 - l0.Gap(1)) / 2;
                                    }

                                    // A split width smaller than the line gap produces no bar.
                                    if (tD2 < l0.Gap(1))
                                    {
                                        return true;
                                    }

                                    AddCoverBar(d, tD2, tD2, hd3);

                                }
                                else
                                {
                                    // Text outside the lines: its full value is used on both
                                    // sides.
                                    int tD2 = d.WidthTexts()[0].Value();
                                    AddCoverBar(d, tD2, tD2, hd3);
                                }
                            }
                            else if (tH == 2)
                            {
                                int tD2 = d.WidthTexts()[0].Value();
                                AddCoverBar(d, tD2, 0, hd3);
                            }
                            else if (tH == 3)
                            {
                                int tD2 = d.WidthTexts()[0].Value();
                                AddCoverBar(d, 0, tD2, hd3);
                            }
                        }
                        else if (d.WidthTexts().Count > 0)
                        {
                            // Several width texts: the nearest text outside each end line gives
                            // that side's width, or 0 when there is none.
                            int hd4 = d.WidthBefore(l0.At(0).Offset);
                            int hd2 = d.WidthAfter(l0.At(l0.Count() - 1).Offset);
                            hd1 = FindOutline(d, ref hd3);

                            if (l0.Count() == 3)
                            {
                                l0.RemoveAt(1);
                            }

                            // With an outline, the side it points to must also have a width text;
                            // otherwise the round ends without drawing.
                            if (hd1 > 0)
                            {
                                if (hd1 == 1 && hd4 != 0 && hd2 != 0)
                                {
                                    AddCoverBar(d, hd4, hd2, hd3);
                                }
                                else
                                {
                                    if (hd1 == 2 && hd4 != 0)
                                    {
                                        AddCoverBar(d, hd4, 0, hd3);
                                    }
                                    else
                                    {
                                        if (hd1 == 3 && hd2 != 0)
                                        {
                                            AddCoverBar(d, 0, hd2, hd3);
                                        }
                                        else
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // No outline: the bar goes at the picked segment's midpoint with
                                // whichever sides have width texts; 0 on both sides still yields a
                                // bar spanning only the frame.
                                hd3 = l0.Dir * (pts[0].MidPoint - p0);
                                if (hd4 != 0 && hd2 != 0)
                                {
                                    AddCoverBar(d, hd4, hd2, hd3);
                                }
                                else if (hd4 != 0)
                                {
                                    AddCoverBar(d, hd4, 0, hd3);
                                }
                                else if (hd2 != 0)
                                {
                                    AddCoverBar(d, 0, hd2, hd3);
                                }
                                else
                                {
                                    AddCoverBar(d, 0, 0, hd3);
                                }
                            }
                        }
                        else
                        {
                            // No width texts: fall back on the preset LeftWidth and RightWidth
                            // from ResolveSpec.
                            hd1 = FindOutline(d, ref hd3);
                            if (hd1 == 1 && d.LeftWidth > 0 && d.RightWidth > 0)
                            {
                                AddCoverBar(d, d.LeftWidth, d.RightWidth, hd3);
                            }
                            else if (hd1 == 2 && d.LeftWidth > 0)
                            {
                                AddCoverBar(d, d.LeftWidth, 0, hd3);
                            }
                            else if (hd1 == 3 && d.LeftWidth > 0)
                            {
                                AddCoverBar(d, 0, d.LeftWidth, hd3);
                            }
                            else
                            {
                                hd3 = l0.Dir * (pts[0].MidPoint - p0);
                                AddCoverBar(d, 0, 0, hd3);
                            }
                        }
                    }
                    else
                    {
                        // Four or more lines. With an even count, both outer sides may get widths.
                        // With an odd count, exactly one of flag2 and flag3 holds: the start side
                        // when offsets 3 and 2 are closer than offsets 2 and 1, else the end side.
                        bool flag1 = l0.Count() % 2 == 0;
                        bool flag2 = flag1 || l0.At(3).Offset - l0.At(2).Offset < l0.At(2).Offset - l0.At(1).Offset;
                        bool flag3 = flag1 || !flag2;
                        hd1 = d.WidthBefore(l0.At(0).Offset);
                        int hd2 = d.WidthAfter(l0.At(l0.Count() - 1).Offset);
                        // Only whether an outline was found matters here; when none was found, hd3
                        // is replaced by the segment midpoint because FindOutline may have
                        // overwritten it anyway.
                        int hd4 = FindOutline(d, ref hd3);
                        if (hd4 == 0)
                        {
                            hd3 = l0.Dir * (pts[0].MidPoint - p0);
                        }

                        if (hd1 != 0 && hd2 != 0)
                        {
                            AddCoverBar(d, flag2 ? hd1 : 0, flag3 ? hd2 : 0, hd3);
                        }
                        else
                        {
                            if (hd1 != 0)
                            {
                                AddCoverBar(d, flag2 ? hd1 : 0, 0, hd3);
                            }
                            else
                            {
                                if (hd2 != 0)
                                {
                                    AddCoverBar(d, 0, flag3 ? hd2 : 0, hd3);
                                }
                                else
                                {
                                    // Neither side has a width: the side excluded by the flags
                                    // gets -1, which changes the end length AddCoverBar chooses
                                    // for it.
                                    AddCoverBar(d, flag2 ? 0 : -1, flag3 ? 0 : -1, hd3);
                                }
                            }
                        }
                    }
                    // Every branch that may have drawn ends here, committing the bar together with
                    // the removals gathered along the way.
                    return Record(ed, d);
                }
            }
        }

        /// <summary>
        /// Leaves the drawing untouched when no bar was produced, so helper entities are removed
        /// only together with a new bar.
        /// </summary>
        private static bool Record(Snow.Editor ed, Data d)
        {
            if (d.NewEntities.Count == 0)
            {
                return true;
            }

            // The additions and removals sit between StartRecord and EndRecord so they are
            // recorded as one edit.
            ed.StartRecord();
            ed.AddEntitys(d.NewEntities);
            ed.Remove(d.OldEntities);
            ed.EndRecord();
            return true;
        }

        /// <summary>
        /// Sorts the selection by type; the order of texts matters, because the first spec text
        /// sets Data.Spec.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CollectEntities(Entity[] sEntitys, Data d)
        {
            foreach (var p in sEntitys)
            {
                if (p is ISegment2D)
                {
                    var l = (ISegment2D)p;
                    // Compares squared lengths: only segments longer than 200 units (200 squared
                    // is 40000) join line groups, and shorter ones are ignored.
                    if ((l.Start - l.End).LengthSqrd() > 40000)
                    {
                        d.Groups.Add(p);
                    }

                    continue;
                }
                else if (p is IPolyline2D)
                {
                    var p1 = (IPolyline2D)p;
                    // Open polylines with fewer than five vertices become outline candidates and
                    // are queued for removal right away; other polylines match no branch and are
                    // ignored.
                    if (!p1.Colsed && p1.Count < 5)
                    {
                        d.Outlines.Add(p);
                        d.OldEntities.Add(p);
                        continue;
                    }
                }
                else if (p is IText)
                {
                    // The text content is normalised with Grand.JB.Replace here, and TextItem
                    // applies it again with the other flag.
                    var p1 = (IText)p;
                    var e = Grand.JB.Replace(p1.Text, false);
                    d.AddText(p1.Angle, p1.MidPoint(), e, p1.Height, p);
                    continue;
                }
                else if (p is AcDimLinear)
                {
                    // Linear and aligned dimensions are turned into a text at their text position,
                    // so they take part in width detection like plain texts.
                    var p1 = (AcDimLinear)p;
                    var t = p1.ToText();
                    d.AddText(t.Angle, t.Point.To2d(), t.Text, t.Height, p);
                    continue;
                }
                else if (p is AcDimAligned)
                {
                    var p1 = (AcDimAligned)p;
                    var t = p1.ToText();
                    d.AddText(t.Angle, t.Point.To2d(), t.Text, t.Height, p);
                    continue;
                }
                else if (p is DbAlignedDim)
                {
                    var p1 = (DbAlignedDim)p;
                    // Uses the dimension text when it parses to a positive number, else the
                    // measured length. Position and height come from the first text among the
                    // exploded parts, and the dimension is skipped if there is none.
                    double hd1 = p1.Text.Val();
                    string t = hd1 > 0 ? hd1.ToString() : p1.Length.ToString();

                    var p2 = Enumerable.FirstOrDefault<Entity>(p.Explode(), q => q is IText);
                    if (p2 != null)
                    {
                        var p3 = (IText)p2;
                        d.AddText(p3.Angle, p3.Point.To2d(), t, p3.Height, p);
                    }
                }
                else if (p is DbRotatedDim)
                {
                    var p1 = (DbRotatedDim)p;
                    double hd1 = p1.Text.Val();

                    string t = hd1 > 0 ? hd1.ToString() : p1.Length.ToString();

                    var p2 = Enumerable.FirstOrDefault<Entity>(p.Explode(), q => q is IText);

                    if (p2 != null)
                    {
                        var p3 = (IText)p2;

                        d.AddText(p3.Angle, p3.Point.To2d(), t, p3.Height, p);
                    }


                }
            }
        }
        /// <summary>
        /// Works like MatchOutline but allows 50 units of levelness and also requires the edge to
        /// lie within twice the text height of the text position d2. hd4 is always overwritten with
        /// the edge position, even when nothing matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int MatchNearText(LineGroup l0, double d2, double hd3, Vector2d DirY, Vector2d DirX, Point2d p0, Point2d pb, Point2d p1, ref double hd4)
        {
            double hd1 = DirY * (pb - p0);
            double hd2 = DirY * (p1 - p0);
            hd4 = hd1;

            if (Math.Abs(hd1 - hd2) < 50 && Math.Abs(d2 - hd1) <= hd3 * 2)
            {
                double hd5 = DirX * (pb - p0);
                double hd6 = DirX * (p1 - p0);
                if (hd5 > hd6)
                {
                    Overt.Swap(ref hd5, ref hd6);
                }

                // Uses the same span tests and return codes as MatchOutline.
                if (hd5 < l0.At(0).Offset - 50 && l0.At(l0.Count() - 1).Offset + 50 < hd6)
                {
                    return 1;
                }

                if (hd5 < l0.At(0).Offset - 50 && hd6 < l0.At(l0.Count() - 1).Offset + 51 && hd6 > l0.At(l0.Count() - 2).Offset)
                {
                    return 2;
                }

                if (hd5 > l0.At(0).Offset - 51 && hd5 < l0.At(1).Offset && l0.At(l0.Count() - 1).Offset + 50 < hd6)
                {
                    return 3;
                }

            }

            return 0;
        }
        /// <summary>
        /// Tests outline polyline edges first, then single-entity single-line groups, and returns
        /// the first match; a matched group's source entity is queued for removal. On 0, hd3 may
        /// still hold the last tested edge's position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int FindOutlineNearText(Data d, TextItem ta, ref double hd3)
        {
            var DirY = d.Groups.At(0).Dir;
            var DirX = -DirY.Rotate90();

            var LY_ = d.Groups.At(0);
            var p0 = LY_.Origin;
            int hd1 = 0;
            // The text's position along the lines, compared with each edge's position in
            // MatchNearText.
            double hd2 = DirY * (ta.Position - p0);
            foreach (var p in d.Outlines)
            {
                var p1 = (IPolyline2D)p;
                for (int i = 1; i < p1.Count; i++)
                {
                    int k = i - 1;
                    double hd4 = DirY * (p1[i - 1] - p0);
                    double hd5 = DirY * (p1[i] - p0);
                    // Consecutive vertices level within 5 units along the lines form one edge. The
                    // inner loop advances i over further level vertices, so a run of three such
                    // points is tested once, from p1[k] to the last of them.
                    if (Math.Abs(hd4 - hd5) < 5)
                    {
                        for (int j = i + 1; j < p1.Count; j++)
                        {
                            double hd6 = DirY * (p1[j] - p0);
                            if (Math.Abs(hd5 - hd6) >= 5)
                            {
                                break;
                            }

                            i = j;
                        }
                    }

                    hd1 = MatchNearText(d.Groups.At(0), hd2, ta.Height, DirY, DirX, p0, p1[k], p1[i], ref hd3);
                    if (hd1 != 0)
                    {
                        return hd1;
                    }
                }
            }

            if (hd1 == 0)
            {
                for (int j = 1; j < d.Groups.Count(); j++)
                {
                    // Fallback edges come only from other groups holding exactly one line built
                    // from exactly one entity, so removing that source removes the whole edge.
                    if (d.Groups.At(j).Count() == 1 && d.Groups.At(j).At(0).Sources.Length == 1)
                    {
                        hd1 = MatchNearText(d.Groups.At(0), hd2, ta.Height, DirY, DirX, p0,
                            d.Groups.At(j).At(0).Start, d.Groups.At(j).At(0).End, ref hd3);
                        if (hd1 != 0)
                        {
                            d.OldEntities.Add(d.Groups.At(j).At(0).Sources[0]);
                            break;
                        }
                    }
                }
            }
            return hd1;
        }
        /// <summary>
        /// Classifies the edge pb to p1 against l0's offsets; both ends must lie within 5 units of
        /// each other along DirY. With offsets 0 and 300, a span of -100..400 returns 1, -100..310
        /// returns 2, and -20..400 returns 3. hd1 is set before testing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int MatchOutline(LineGroup l0, Vector2d DirY, Vector2d DirX, Point2d p0, Point2d pb, Point2d p1, ref double hd1)
        {
            hd1 = DirY * (pb - p0);
            double hd2 = DirY * (p1 - p0);

            if (Math.Abs(hd1 - hd2) < 5)
            {
                double hd3 = DirX * (pb - p0);
                double hd4 = DirX * (p1 - p0);
                if (hd3 > hd4)
                {
                    Overt.Swap(ref hd3, ref hd4);
                }

                // Returns 1 when the span passes beyond both outer lines by more than 50 units.
                if (hd3 < l0.At(0).Offset - 50 && l0.At(l0.Count() - 1).Offset + 50 < hd4)
                {
                    return 1;
                }

                // Returns 2 when the span starts well before the first line and ends between the
                // second-to-last line and just past the last one.
                if (hd3 < l0.At(0).Offset - 50 && hd4 < l0.At(l0.Count() - 1).Offset + 51 && hd4 > l0.At(l0.Count() - 2).Offset)
                {
                    return 2;
                }

                // Returns 3 when the span starts near or after the first line but before the
                // second, and ends well past the last line.
                if (hd3 > l0.At(0).Offset - 51 && hd3 < l0.At(1).Offset && l0.At(l0.Count() - 1).Offset + 50 < hd4)
                {
                    return 3;
                }

            }
            return 0;
        }
        /// <summary>
        /// Same edge walk as FindOutlineNearText without the text constraint; the first matching
        /// edge wins, so the order of the selection decides between several outlines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int FindOutline(Data d, ref double hd3)
        {
            var DirY = d.Groups.At(0).Dir;
            var DirX = -DirY.Rotate90();
            var LY_ = d.Groups.At(0);
            var p0 = LY_.Origin;
            int hd1 = 0;
            foreach (var p in d.Outlines)
            {
                var p1 = (IPolyline2D)p;
                for (int i = 1; i < p1.Count; i++)
                {
                    int k = i - 1;
                    double hd4 = DirY * (p1[i - 1] - p0);
                    double hd5 = DirY * (p1[i] - p0);
                    if (Math.Abs(hd4 - hd5) < 5)
                    {
                        for (int j = i + 1; j < p1.Count; j++)
                        {
                            double hd6 = DirY * (p1[j] - p0);
                            if (Math.Abs(hd5 - hd6) >= 5)
                            {
                                break;
                            }

                            i = j;
                        }
                    }

                    // Each merged run of level vertices is tested as one edge from p1[k] to p1[i].
                    hd1 = MatchOutline(d.Groups.At(0), DirY, DirX, p0, p1[k], p1[i], ref hd3);
                    if (hd1 != 0)
                    {
                        return hd1;
                    }
                }
            }
            if (hd1 == 0)
            {
                for (int k = 1; k < d.Groups.Count(); k++)
                {
                    if (d.Groups.At(k).Count() == 1 && d.Groups.At(k).At(0).Sources.Length == 1)
                    {
                        hd1 = MatchOutline(d.Groups.At(0), DirY, DirX, p0,
                            d.Groups.At(k).At(0).Start, d.Groups.At(k).At(0).End, ref hd3);
                        if (hd1 != 0)
                        {
                            // The matched single line's entity is queued for removal alongside the
                            // outline polylines already queued.
                            d.OldEntities.Add(d.Groups.At(k).At(0).Sources[0]);
                            break;
                        }
                    }
                }
            }
            return hd1;
        }
        /// <summary>
        /// tD2 and tD3 are the start and end widths: positive for a width, 0 for none, and -1 for
        /// none with the CWg end length. Endpoints start on the first and last lines, are extended
        /// or inset per case, shifted hd2 along the lines, and stored as a SteelLine in
        /// NewEntities.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddCoverBar(Data d, int tD2, int tD3, double hd2)
        {
            var l0 = d.Groups.At(0);
            // Here DirX is the group direction and DirY its perpendicular, the reverse of
            // ComputeOnce's naming; DirY times a line Offset lands on that line.
            var DirX = d.Groups.At(0).Dir;
            var DirY = -DirX.Rotate90();
            var p0 = d.Groups.At(0).Origin;
            var ppS = p0 + DirY * l0.At(0).Offset;

            var ppE = p0 + DirY * l0.At(l0.Count() - 1).Offset;
            // Default last argument for the SteelLine constructor; some cases below replace it
            // with a ratio of widths and gaps.
            var hd1 = 0.5;

            var p1 = d.Spec;
            int leftEnd = 0, rightEnd = 0;
            // Only an end-side width is given.
            if (tD2 <= 0 && tD3 > 0)
            {
                if (l0.Count() == 2)
                {
                    // With two lines, the width loses the part already inside the frame. For
                    // example, width 1000, gap 300, Bao 30 and OutType 0 leave 1000 - 270 = 730.
                    if (PinBanJinControl.OutType == 0)
                    {
                        tD3 -= l0.Gap(1) - PinBanJinControl.Bao;
                    }
                    else
                    {
                        if (PinBanJinControl.OutType == 1)
                        {
                            tD3 -= l0.Gap(1) / 2;
                        }
                    }

                    int tI1 = l0.Gap(1) - PinBanJinControl.Bao;
                    // Continuing the example: tI1 = 270, so hd1 = (365 + 270) / (270 + 730) =
                    // 0.635.
                    hd1 = (0.5 * tD3 + tI1) / (tI1 + tD3);
                }
                else
                {
                    // With more lines and MidType 0, the width loses half the last gap, since
                    // Gap(-1) wraps to the last index; the ratio is recomputed only for exactly
                    // four lines.
                    if (PinBanJinControl.MidType == 0)
                    {
                        tD3 -= l0.Gap(-1) / 2;
                    }
                    if (l0.Count() == 4)
                    {
                        hd1 = (0.7 * l0.Gap(2) + l0.Gap(1)) / (l0.Gap(0) + tD3);
                    }
                }

                // Checked after the reduction, so a width lying mostly inside the frame produces
                // no bar.
                if (tD3 < 50)
                {
                    return;
                }
                // The start is inset by Bao from the first line, while the end extends tD3 beyond
                // the last line.
                ppS += DirY * PinBanJinControl.Bao;
                ppE += DirY * tD3;
                // End lengths come from the PinBanJinControl expressions evaluated with Spec.ZJ1
                // bound to the named variable; a start side given as -1 reuses the end side's
                // length.
                rightEnd = (int)Grand.Exp.Eval(PinBanJinControl.CWg, false, "t", p1.ZJ1.ToInt32());
                leftEnd = tD2 < 0 ? rightEnd : (int)Grand.Exp.Eval(PinBanJinControl.BWg, false, "d", p1.ZJ1.ToInt32());
                // The endpoints are passed by ref and may be adjusted; the last argument is 1
                // here, -1 for the start-only case and 0 otherwise.
                板属性.盖筋取整U(ref ppS, ref ppE, 1);
            }
            else
            {
                // Start-side-only counterpart of the branch above: the width is reduced the same
                // way, the bar extends before the first line, and the end is inset by Bao.
                if (tD2 > 0 && tD3 <= 0)
                {
                    if (l0.Count() == 2)
                    {
                        if (PinBanJinControl.OutType == 0)
                        {
                            tD2 -= l0.Gap(1) - PinBanJinControl.Bao;
                        }
                        else
                        {
                            if (PinBanJinControl.OutType == 1)
                            {
                                tD2 -= l0.Gap(1) / 2;
                            }
                        }

                        int tI2 = l0.Gap(1) - PinBanJinControl.Bao;
                        // For example, a reduced width of 730 with a gap term of 270 gives 0.5 *
                        // 730 / 1000 = 0.365.
                        hd1 = 0.5 * tD2 / (tI2 + tD2);
                    }
                    else
                    {
                        if (PinBanJinControl.MidType == 0)
                        {
                            tD2 -= l0.Gap(1) / 2;
                        }
                        if (l0.Count() == 4)
                        {
                            // With four lines, the ratio uses the last two gaps through Gap(-2)
                            // and Gap(-1), measured against the span plus the width.
                            hd1 = 1 - (0.7 * l0.Gap(-2) + l0.Gap(-1)) / (l0.Gap(0) + tD2);
                        }
                    }

                    if (tD2 < 50)
                    {
                        return;
                    }
                    ppS -= DirY * tD2;
                    ppE -= DirY * PinBanJinControl.Bao;

                    leftEnd = (int)Grand.Exp.Eval(PinBanJinControl.CWg, false, "b", p1.ZJ1.ToInt32());
                    rightEnd = tD3 < 0 ? leftEnd : (int)Grand.Exp.Eval(PinBanJinControl.BWg, false, "d", p1.ZJ1.ToInt32());
                    板属性.盖筋取整U(ref ppS, ref ppE, -1);
                }
                else if (tD2 > 0 && tD3 > 0)
                {
                    // Both sides: with MidType 0, each width loses half of its neighbouring gap,
                    // and either one dropping below 50 cancels the bar.
                    if (PinBanJinControl.MidType == 0)
                    {
                        tD2 -= l0.Gap(1) / 2;
                        tD3 -= l0.Gap(-1) / 2;
                    }

                    if (tD2 < 50 || tD3 < 50)
                    {
                        return;
                    }

                    if (l0.Count() == 2)
                    {
                        // For two lines, widths 600 and 400 with gap 300 give 0.5 * 600 / 1300,
                        // about 0.23.
                        hd1 = 0.5 * tD2 / (tD2 + l0.Gap(1) + tD3);
                    }

                    ppS -= DirY * tD2;
                    ppE += DirY * tD3;
                    leftEnd = (int)Grand.Exp.Eval(PinBanJinControl.CWg, false, "c", p1.ZJ1.ToInt32());
                    rightEnd = leftEnd;
                    板属性.盖筋取整U(ref ppS, ref ppE, 0);
                }
                else
                {
                    // No width on either side: the bar spans only between the outer lines, inset
                    // by Bao at each end.
                    ppS += DirY * PinBanJinControl.Bao;
                    ppE -= DirY * PinBanJinControl.Bao;
                    int tD5 = (int)Grand.Exp.Eval(PinBanJinControl.BWg, false, "abc", p1.ZJ1.ToInt32());
                    int tD6 = (int)Grand.Exp.Eval(PinBanJinControl.CWg, false, "t", p1.ZJ1.ToInt32());

                    // Sides passed as -1 take the CWg length, and sides passed as 0 take the BWg
                    // length.
                    leftEnd = tD2 < 0 ? tD6 : tD5;
                    rightEnd = tD3 < 0 ? tD6 : tD5;
                    板属性.盖筋取整U(ref ppS, ref ppE, 0);
                }
            }

            // Both endpoints move by hd2 along the lines to the chosen position.
            ppS += DirX * hd2;
            ppE += DirX * hd2;
            // With DelText set, every width text's source is removed, whether or not it supplied a
            // width.
            if (PinBanJinControl.DelText)
            {
                foreach (var p in d.WidthTexts())
                {
                    d.OldEntities.Add(p.Source);
                }
            }
            // The label is the bar count followed by Spec's string form.
            SteelLine tQ2 = new SteelLine(new SL_2JB_2ZJ((d.BarCount + p1.ToString()).ToString()), ppS, ppE, hd1);
            tQ2.BZstring = "JJ" + p1.JJ;
            tQ2.NumString = PinBanJinControl.Instance.RaiseNameG();
            tQ2.Layer = "8Yg";
            tQ2.YuanCai = PinBanJinControl.Yuan;

            tQ2.TextHeight1 = tQ2.TextHeight2 = tQ2.TextHeight3 = PinBanJinControl.TextH;

            // End pieces are attached only when the evaluated length exceeds 20; smaller or zero
            // results leave that end without one.
            if (leftEnd > 20)
            {
                tQ2.LEnd = new SteelEnd_1(leftEnd, 90, false, 0);
            }

            if (rightEnd > 20)
            {
                tQ2.REnd = new SteelEnd_1(rightEnd, 90, false, 0);
            }

            tQ2.JeTouJiShuan(JointType.Daje, PinBanJinControl.LLae);
            d.NewEntities.Add(tQ2);
        }

        /// <summary>
        /// Holds everything one round gathers and produces; a new instance is created in each
        /// ComputeOnce call.
        /// </summary>
        class Data
        {
            /// <summary>
            /// Starts as PinBanJinControl.GSpec and is replaced by the first spec text or by a
            /// preset from ResolveSpec.
            /// </summary>
            public JB_2ZJ_JJ Spec;
            public List<Entity> Outlines;
            public List<Entity> NewEntities;
            public List<Entity> OldEntities;
            public LineGroupSet Groups;
            /// <summary>
            /// Indexed by TextItem.Kind: 0 widths, 1 specs, 2 others; Kind 3 is never stored.
            /// </summary>
            private List<TextItem>[] texts;
            /// <summary>
            /// Preset widths from FindPreset, used when no width text supplies a side.
            /// </summary>
            public int LeftWidth;
            public int RightWidth;
            public int BarCount;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public List<TextItem> WidthTexts()
            {
                return texts[0];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public List<TextItem> SpecTexts()
            {
                return texts[1];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public List<TextItem> OtherTexts()
            {
                return texts[2];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddText(double A_, Grand.Point2d v5, string t, double h, Entity p)
            {
                var s = new TextItem(A_, v5, h, t, p);

                // SpecTexts is checked before the Add below, so only the first spec text sets
                // Spec.
                if (s.Kind == 1 && SpecTexts().Count == 0)
                {
                    Spec = new JB_2ZJ_JJ(s.Text);
                    if (PinBanJinControl.DelText)
                    {
                        OldEntities.Add(s.Source);
                    }
                }

                if (s.Kind < 3)
                {
                    texts[s.Kind].Add(s);
                }
            }
            /// <summary>
            /// Removes the seed from both ends of each extent, counts whole multiples of Spec.JJ
            /// plus one, and adds one more for a remainder of at least three tenths of Spec.JJ. For
            /// example, Spec.JJ 200, seed 50 and extent 1000 leave 900: remainder 100, 800 / 200 +
            /// 1 = 5, and 1000 &gt;= 600 gives 6.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CountBars(List<int> ls)
            {
                int seed = (int)Grand.Exp.Eval(PinBanJinControl.StartD, false, "d", Spec.JJ);
                foreach (var j in ls)
                {
                    // Extents no longer than twice the seed add nothing.
                    int hd = (j - seed * 2);
                    if (hd > 0)
                    {
                        int tD1 = hd % Spec.JJ;
                        hd = hd - tD1;
                        int hd3 = hd / Spec.JJ;
                        if (hd > 0)
                        {
                            hd3++;
                        }

                        if (tD1 * 10 >= Spec.JJ * 3)
                        {
                            hd3++;
                        }

                        this.BarCount += hd3;
                    }
                }
            }

            /// <summary>
            /// Returns the first width text past offset, which relies on the Along sort in
            /// ComputeOnce; 0 means none, which callers treat as no width.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int WidthAfter(double offset)
            {
                for (int i = 0; i < WidthTexts().Count; i++)
                {
                    if (WidthTexts()[i].Along > offset)
                    {
                        return WidthTexts()[i].Value();
                    }
                }

                return 0;
            }

            /// <summary>
            /// Scans from the end so the nearest text before offset wins.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int WidthBefore(double offset)
            {
                for (int i = WidthTexts().Count - 1; i >= 0; i--)
                {
                    if (WidthTexts()[i].Along < offset)
                    {
                        return WidthTexts()[i].Value();
                    }
                }

                return 0;
            }

            /// <summary>
            /// Skipped when both width and spec texts exist. Otherwise the first other text that is
            /// a prefix of a GList entry supplies a preset; failing that, an entry starting with
            /// "JJ" is tried.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ResolveSpec()
            {
                if (WidthTexts().Count > 0 && SpecTexts().Count > 0)
                {
                    return;
                }

                JB_2ZJ_JJ? Ar;
                Ar = null;
                int HF = 0, LE = 0;
                var hj = PinBanJinControl.GList;
                for (int i = 0; i < OtherTexts().Count; i++)
                {
                    if (FindPreset(hj, OtherTexts()[i].Text, ref Ar, ref HF, ref LE))
                    {
                        if (PinBanJinControl.DelText)
                        {
                            OldEntities.Add(OtherTexts()[i].Source);
                        }

                        break;
                    }
                }

                if (Ar == null && HF == 0 && LE == 0)
                {
                    FindPreset(hj, "JJ", ref Ar, ref HF, ref LE);
                }

                // A spec text found during collection takes precedence over the preset's spec.
                if (Ar != null && SpecTexts().Count == 0)
                {
                    Spec = Ar.Value;
                }

                // Assigned even when no preset matched, leaving both at 0.
                LeftWidth = HF;
                RightWidth = LE;
            }
            /// <summary>
            /// At the first entry starting with Jv1, Extract takes the spec from a copy of the
            /// entry. The first remaining number becomes both widths, and a second number, if any,
            /// overrides seed2: 800 and 600 give 800 and 600, 800 alone gives 800 twice. A prefix
            /// match returns true even without numbers.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool FindPreset(string[] dt, string Jv1, ref JB_2ZJ_JJ? Pr, ref int seed, ref int seed2)
            {
                foreach (var d in dt)
                {
                    if (d.StartsWith(Jv1))
                    {
                        string Jv9 = d, Jx1 = @"\d+";
                        Pr = JB_2ZJ_JJ.Extract(ref Jv9, true);
                        if (System.Text.RegularExpressions.Regex.IsMatch(Jv9, Jx1))
                        {
                            var m1 = System.Text.RegularExpressions.Regex.Match(Jv9, Jx1);
                            seed2 = seed = int.Parse(m1.Value);

                            // Replacing only the first digit run with non-digits lets the next
                            // match find the second run.
                            Jv9 = new System.Text.RegularExpressions.Regex(Jx1).Replace(Jv9, "元元", 1);

                            if (System.Text.RegularExpressions.Regex.IsMatch(Jv9, Jx1))
                            {
                                m1 = System.Text.RegularExpressions.Regex.Match(Jv9, Jx1);
                                seed2 = int.Parse(m1.Value);
                            }
                        }

                        return true;
                    }
                }

                return false;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Data()
            {
                Spec = PinBanJinControl.GSpec;
                Outlines = new List<Entity>();
                NewEntities = new List<Entity>();
                OldEntities = new List<Entity>();
                Groups = new LineGroupSet();
                // One list per stored Kind.
                texts = new List<TextItem>[] { new List<TextItem>(), new List<TextItem>(), new List<TextItem>() };
            }
        }
        /// <summary>
        /// Collects segments into groups of nearly parallel lines; each segment joins the first
        /// group whose TryMerge accepts it, or starts a new group.
        /// </summary>
        class LineGroupSet
        {
            private List<LineGroup> groups;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Add(Entity p)
            {
                var p1 = (ISegment2D)p;
                foreach (var q in groups)
                {
                    if (q.TryMerge(p1.Start, p1.End, p))
                    {
                        return;
                    }
                }

                groups.Add(new LineGroup(p1.Start, p1.End, p));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Sort()
            {
                foreach (var p in groups)
                {
                    p.SortLines();
                }
                // Sorts by line count, largest first, so At(0) is the group with the most lines;
                // each group's lines are sorted by offset first.
                groups.Sort((a, b) => { return b.Count().CompareTo(a.Count()); });
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int Count()
            {
                return groups.Count;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public LineGroup At(int h)
            {
                return groups[h];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public LineGroupSet()
            {
                groups = new List<LineGroup>();
            }
        }
        /// <summary>
        /// Lines share Dir and are identified by Offset, their perpendicular distance from Origin,
        /// which is the first segment's start, so the first line's offset is 0.
        /// </summary>
        class LineGroup
        {
            public Vector2d Dir;
            public Point2d Origin;

            private List<ParallelLine> lines;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public LineGroup(Point2d s, Point2d e, Entity p)
            {
                lines = new List<ParallelLine>();
                // When Vector2d.Reading returns -1, the direction is reversed and the endpoints
                // swapped, so Origin is taken from the flipped pair.
                Dir = (e - s).Normal();
                if (Vector2d.Reading(Dir) == -1)
                {
                    Dir = -Dir;
                    Overt.Swap(ref s, ref e);
                }

                Origin = s;
                lines.Add(new ParallelLine(s, e, p));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int Count()
            {
                return lines.Count;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ParallelLine At(int d)
            {
                return lines[d];
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void RemoveAt(int n)
            {
                lines.RemoveAt(n);
            }

            /// <summary>
            /// Gap(n) is offset n minus offset n-1 after SortLines; Gap(0) is the whole span, and
            /// negative n counts from the end. Offsets 0, 200, 450 give Gap(1)=200, Gap(2)=250,
            /// Gap(0)=450, Gap(-1)=250, Gap(-2)=200. Fewer than two lines give 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int Gap(int n)
            {
                if (lines.Count >= 2)
                {
                    while (n < 0)
                    {
                        n += Count();
                    }
                    if (n == 0)
                    {
                        return (int)(lines[lines.Count - 1].Offset - lines[0].Offset);
                    }
                    else
                    {
                        return (int)(lines[n].Offset - lines[n - 1].Offset);
                    }
                }

                return 0;
            }

            /// <summary>
            /// Accepts a segment whose ends lie within 20 units of each other across Dir. A line
            /// with an offset within 2 is lengthened to cover both and gains the source; otherwise
            /// a new line is added at this offset. Returns false only for segments that are not
            /// parallel enough.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool TryMerge(Point2d s, Point2d e, Entity p)
            {
                var va = -Dir.Rotate90();
                double d1 = va * (s - Origin);
                double d2 = va * (e - Origin);
                if (Math.Abs(d1 - d2) < 20)
                {
                    for (int i = 0; i < lines.Count; i++)
                    {
                        if (Math.Abs(lines[i].Offset - d1) < 2)
                        {
                            d1 = Dir * (s - Origin);
                            d2 = Dir * (e - Origin);
                            double da = Dir * (lines[i].Start - Origin);
                            double db = Dir * (lines[i].End - Origin);
                            if (d1 > d2)
                            {
                                Overt.Swap(ref d1, ref d2);
                            }

                            if (da > db)
                            {
                                Overt.Swap(ref da, ref db);
                            }

                            // Union along Dir: an existing 0..500 and a new 400..900 give 0..900,
                            // and disjoint pieces are also joined across their gap.
                            lines[i].Start = Origin + Dir * Math.Min(d1, da);
                            lines[i].End = Origin + Dir * Math.Max(d2, db);
                            Overt.ArrayLastAdd(ref lines[i].Sources, p);
                            return true;
                        }
                    }

                    // New lines are stored with Start before End along Dir.
                    if (Dir * (s - Origin) > Dir * (e - Origin))
                    {
                        Overt.Swap(ref s, ref e);
                    }

                    lines.Add(new ParallelLine(s, e, p, d1));
                    return true;
                }

                return false;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SortLines()
            {
                lines.Sort(CompareOffset);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static int CompareOffset(ParallelLine a, ParallelLine b)
            {
                return a.Offset.CompareTo(b.Offset);
            }
        }
        /// <summary>
        /// One merged line; Sources keeps every entity merged into it, in the order they arrived.
        /// </summary>
        class ParallelLine
        {
            public Point2d Start;
            public Point2d End;
            public double Offset;
            public Entity[] Sources;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ParallelLine(Point2d s, Point2d e, Entity p, double offset = 0)
            {
                Start = s;
                End = e;
                Offset = offset;
                Sources = new[] { p };
            }
        }
        /// <summary>
        /// Normalises and classifies the text on construction; Along is filled in later by
        /// ComputeOnce.
        /// </summary>
        class TextItem
        {
            public Point2d Position;
            public Vector2d Direction;
            public double Along;
            public Entity Source;
            public string Text;
            /// <summary>
            /// 0 width, 1 spec, 2 other, and 3 for an Extract result without positive ZJ1 and JJ,
            /// which AddText discards.
            /// </summary>
            public int Kind;
            public double Height;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public TextItem(double _angle_, Point2d _point_, double _height_, string _text_, Entity _entity_)
            {
                Position = _point_;
                Direction = new Vector2d(Math.Cos(_angle_), Math.Sin(_angle_));
                Along = 0;
                Source = _entity_;
                Text = Grand.JB.Replace(_text_, true);
                Height = _height_;
                Kind = 2;

                var p1 = Grand.JB_2ZJ_JJ.Extract(ref Text, false);
                if (p1 != null)
                {
                    // Kind 1 needs both ZJ1 and JJ of the extracted value to be positive.
                    Kind = p1.Value.ZJ1 > 0 && p1.Value.JJ > 0 ? 1 : 3;
                }
                else
                {
                    // Otherwise, a text made only of digits and longer than two characters is a
                    // width: "1500" gives Kind 0, while "12" and "150a" stay Kind 2.
                    if (System.Text.RegularExpressions.Regex.IsMatch(Text, "^[0-9]+"))
                    {
                        var m1 = System.Text.RegularExpressions.Regex.Match(Text, @"^[0-9]+");
                        _text_ = m1.Value;

                        if (_text_.Length == Text.Length)
                        {
                            if (Text.Length > 2)
                            {
                                Kind = 0;
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Converts Text with Val and truncates to int.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int Value()
            {
                return (int)Text.Val();
            }
        }
    }
}
