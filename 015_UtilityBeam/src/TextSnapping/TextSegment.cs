/*
 * Turns beam callout text into a parsed record and ties it to the drawing around it. The parsed
 * record holds a name, a pair of numbers and a span count. TryParse and the constructors read the
 * text. FindShape claims a line chain as the leader and removes it from the shared chain list.
 * FindNumberText then gathers parallel labels beside that leader, marking each claimed label with
 * Status -1 so other callouts skip it. Both FindNumberText and the end-choosing branch of
 * AttachToBeam index LeaderSegments, so FindShape, or the zero-length leader AttachToBeam builds,
 * must run first. ResolveFrom then copies labels and numbers between callouts of the same name,
 * and AttachToBeam and the key methods match and order callouts against beams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Annotation;
using BeamSettings;
using Grand;
using SegmentChaining;
using SegmentModel;
using Segment = SegmentModel.Segment;
using TextMeasure;
using UtilityBeam;
using StringTable = StringResources.StringTable;

namespace TextSnapping
{
    /// <summary>
    /// 梁集中标注：名称、跨数、编号及其引线和附属文字。
    /// </summary>
    internal class TextSegment : TextEntity
    {
        /// <summary>
        /// Parsed from the callout's number pair, or from BeamSize.Height1 in ApplySize; FullText
        /// and SortedText print the pair only when both it and MidLevel are positive.
        /// </summary>
        internal int TopLevel;
        /// <summary>
        /// Parsed from the first group of the number pair, or from BeamSize.Width in ApplySize;
        /// ParseBeamWidth reports it.
        /// </summary>
        internal int MidLevel;
        /// <summary>
        /// The span count matched in the text, raised by 1 or 2 when one of two suffixes follows
        /// it.
        /// </summary>
        internal int BeamCount;
        internal string Name;
        internal Segment[] LeaderSegments;
        /// <summary>
        /// Read through IsSubBeam; ResolveFrom clears it on each callout it hands a copied label
        /// list.
        /// </summary>
        internal bool HasOwnLabels;
        /// <summary>
        /// True when the leader chain's first segment met the text axis. FindNumberText and
        /// IsNearLeader then use LeaderSegments[0] as the near end, and AttachToBeam uses the last
        /// segment as the far end.
        /// </summary>
        internal bool LeaderAtStart;
        internal List<Label2> Labels;
        /// <summary>
        /// Built once in the static constructor from a string-table pattern.
        /// </summary>
        internal static readonly Regex NamePattern;

        /// <summary>
        /// Name, then the number pair when both are positive, then each label's content in the
        /// list's current order.
        /// </summary>
        internal string FullText
        {
            get
            {
                string text = Name;
                if (TopLevel > 0 && MidLevel > 0)
                    text = text + StringTable.GetString2(81320) + MidLevel.ToString() + StringTable.GetString2(81326) + TopLevel.ToString();
                if (Labels != null)
                {
                    foreach (Label2 label in Labels)
                    {
                        text = text + StringTable.GetString2(81332) + label.Content;
                    }
                }
                return text;
            }
        }

        /// <summary>
        /// Same layout as FullText, but Labels is first sorted in place by position along the text.
        /// The list itself stays reordered, so FullText and every other reader see the sorted order
        /// afterwards.
        /// </summary>
        internal string SortedText
        {
            get
            {
                string text = Name;
                if (TopLevel > 0 && MidLevel > 0)
                    text = text + StringTable.GetString2(81338) + MidLevel.ToString() + StringTable.GetString2(81344) + TopLevel.ToString();
                if (Labels != null)
                {
                    Labels.Sort(CompareAlong);
                    foreach (Label2 label in Labels)
                    {
                        text = text + StringTable.GetString2(81350) + label.Content;
                    }
                }
                return text;
            }
        }

        /// <summary>The first section size written in the callout's labels; empty when none.</summary>
        internal BeamSize Size
        {
            get
            {
                if (Labels != null)
                {
                    foreach (Label2 label in Labels)
                    {
                        string content = label.Content;
                        // Content is copied into a local first, so whatever Extract does to its
                        // ref argument never reaches the label.
                        BeamSize? size = BeamSize.Extract(ref content, false);
                        if (size.HasValue) return size.Value;
                    }
                }
                return new BeamSize();
            }
        }

        /// <summary>A callout that took its labels from another of the same name.</summary>
        internal bool IsSubBeam
        {
            get { return !HasOwnLabels; }
        }

        internal bool IsFrameBeam
        {
            get { return BeamFocus.ExtType(Name) == BeamType.Frame; }
        }

        internal Bound2d LeaderBounds
        {
            get
            {
                // With no leader, the starting bound is returned as it is.
                Bound2d bounds = Bound2d.Infinity;
                if (LeaderSegments != null)
                {
                    foreach (Segment segment in LeaderSegments)
                    {
                        bounds.Merge(segment.GetBounds());
                    }
                }
                return bounds;
            }
        }

        /// <summary>
        /// Callouts with two or more labels count as having their own set, and ResolveFrom leaves
        /// them alone.
        /// </summary>
        private bool HasMultipleLabels()
        {
            if (Labels == null) return false;
            if (Labels.Count < 2) return false;
            return true;
        }

        internal TextSegment()
        {
            Name = "";
            LeaderSegments = null;
            // Stays true until ResolveFrom gives this callout a copied list.
            HasOwnLabels = true;
            LeaderAtStart = false;
            Labels = null;
        }

        internal TextSegment(string text) : this()
        {
            // The text goes through three passes in order. The number pair is read and cut out,
            // then the span count is read, and finally whatever text is left becomes the name.
            if (Regex.IsMatch(text, string.Concat(StringTable.GetString2(81356), MarkedText.Exp, StringTable.GetString2(81374))))
            {
                Match numbers = Regex.Match(text, string.Concat(StringTable.GetString2(81392), MarkedText.Exp, StringTable.GetString2(81422)));
                MidLevel = Math.Abs(int.Parse(numbers.Groups[StringTable.GetString2(81452)].Value));
                TopLevel = Math.Abs(int.Parse(numbers.Groups[StringTable.GetString2(81458)].Value));
                // Cutting the matched pair out keeps those digits out of the span match and out of
                // Name.
                text = text.Replace(numbers.Value, "");
            }
            if (Regex.IsMatch(text, StringTable.GetString2(81464)))
            {
                Match span = Regex.Match(text, StringTable.GetString2(81506));
                BeamCount = Math.Abs(int.Parse(span.Groups[StringTable.GetString2(81566)].Value));
                if (!string.IsNullOrEmpty(span.Groups[StringTable.GetString2(81572)].Value))
                {
                    string suffix = span.Groups[StringTable.GetString2(81578)].Value.ToLower();
                    // Adds 1 for the first suffix, 2 for the second and 0 for any other, so a
                    // count of 3 with the second suffix gives 5.
                    BeamCount += suffix == StringTable.GetString2(81584) ? 1 : suffix == StringTable.GetString2(81590) ? 2 : 0;
                }
            }
            // Name is set only when the marker is present; otherwise it stays empty and TryParse
            // returns null.
            if (text.Contains(StringTable.GetString2(81596)))
            {
                Name = text.Trim();
            }
        }

        internal static TextSegment TryParse(Snow.IText source, ref int firstNumber)
        {
            // The source text is normalized by JB.Replace before parsing. firstNumber is written
            // only when MidLevel is positive, so otherwise it keeps the caller's value.
            string text = JB.Replace(source.Text, true);
            TextSegment segment = new TextSegment(text);
            // The number is reported even when null is returned, which ParseBeamWidth depends on.
            if (segment.MidLevel > 0) firstNumber = segment.MidLevel;
            if (string.IsNullOrWhiteSpace(segment.Name)) return null;
            // Geometry is taken from the source only for callouts that are kept.
            segment.ApplyText(source);
            return segment;
        }

        /// <summary>
        /// Accepts only a nameless text that is nearly parallel (dot at least 0.996) and laterally
        /// within 0.3 of this height. Its start must also lie ahead along Direction by between 0.3
        /// of Width and Width plus 360. With Width 1000 that window is 300 to 1360. The measured
        /// distance is left in this callout's Offset.
        /// </summary>
        private bool IsContinuation(TextSegment other)
        {
            if (!string.IsNullOrEmpty(other.Name)) return false;
            if (Direction * other.Direction < 0.996) return false;
            Point2d start = Anchor;
            Point2d otherStart = other.Anchor;
            Vector2d direction = Direction;
            Vector2d normal = direction.Rotate90();
            Vector2d delta = otherStart - start;
            if (Math.Abs(normal * delta) > Height * 0.3) return false;
            Offset = direction * delta;
            if (Offset < Width * 0.3 || Offset > 360d + Width) return false;
            return true;
        }

        private int LabelCount()
        {
            // Null returns -1 so a callout with no list sorts below one with an empty list when
            // ResolveFrom picks the donor.
            if (Labels == null) return -1;
            return Labels.Count;
        }

        internal void ResolveFrom(List<TextSegment> segments)
        {
            // A callout that already has both numbers but no labels skips sharing entirely.
            if (TopLevel > 0 && MidLevel > 0 && (Labels == null || Labels.Count == 0)) return;
            // The TopLevel ordering settles ties in the next line, since LINQ ordering is stable
            // and equal label counts keep this order. The list can include this callout when it is
            // in segments.
            List<TextSegment> sameName = segments.Where(SameName).OrderByDescending(F => F.TopLevel).ToList();
            if (sameName.Count < 2) return;
            // The donor is the member holding the most labels.
            List<Label2> labels = sameName.OrderByDescending(F => F.LabelCount()).ToList()[0].Labels;
            if (labels == null || labels.Count == 0) return;
            int firstNumber = sameName.Max(F => F.MidLevel);
            int secondNumber = sameName.Max(F => F.TopLevel);
            // Each member with fewer than two labels, the donor included, gets the group's largest
            // numbers and its own copy of the donor's list; the Label2 objects themselves are
            // shared. Take A (300, 600, three labels), B (no numbers, no labels) and C (250, 500,
            // one label). B and C both become 300 and 600 with A's three labels, and A is
            // unchanged.
            foreach (TextSegment segment in sameName)
            {
                if (segment.HasMultipleLabels()) continue;
                segment.MidLevel = firstNumber;
                segment.TopLevel = secondNumber;
                segment.Labels = labels.ToList();
                segment.HasOwnLabels = false;
            }
        }

        /// <summary>
        /// Each chain is tested first by its first segment and then by its other end. A segment
        /// counts only when it is nearly perpendicular to the text (|dot| at most 0.05). It is
        /// lengthened by half the text height and crossed with the text axis in either direction. A
        /// crossing within 1.3 heights of Anchor is a start hit, and one within 1.3 heights of the
        /// far end of the text is an end hit.
        /// </summary>
        internal void FindShape(List<SegmentChain> chains)
        {
            var startHits = new List<Tuple<SegmentChain, double, bool>>();
            var endHits = new List<Tuple<SegmentChain, double, bool>>();
            Line2d axis = new Line2d(Anchor, Direction);
            Line2d reverseAxis = new Line2d(Anchor, Direction.R());
            double extend = Height * 0.5;
            double tolerance = Height * 1.3;
            Tuple<SegmentChain, double, bool> best;
            foreach (SegmentChain chain in chains)
            {
                if (chain.GetCount() < 1) continue;

                double dot = axis.Vector * chain[0].Direction;
                if (Math.Abs(dot) <= 0.05)
                {
                    SegmentLine2d line = StaticDebugClass.ExtendSegment(chain[0].GetSegmentLine(), extend);
                    Point2d[] hits = line.IntersectPoint(axis);
                    if (hits == null) hits = line.IntersectPoint(reverseAxis);
                    if (hits != null)
                    {
                        double distance = (hits[0] - Anchor).Length();
                        if (distance < tolerance)
                        {
                            startHits.Add(new Tuple<SegmentChain, double, bool>(chain, distance, true));
                            // Once the first segment hits, the chain's other end is not tested. A
                            // first segment that is parallel, misses, or lands too far away falls
                            // through to that test.
                            continue;
                        }
                        Point2d end = Anchor + Direction * Width;
                        distance = (hits[0] - end).Length();
                        if (distance < tolerance)
                        {
                            endHits.Add(new Tuple<SegmentChain, double, bool>(chain, distance, true));
                            continue;
                        }
                    }
                }

                // The bool in each tuple records which end matched: true for the first segment,
                // false for this one.
                dot = Math.Abs(axis.Vector * chain[-1].Direction);
                if (dot <= 0.05)
                {
                    SegmentLine2d line = StaticDebugClass.ExtendSegment(chain[-1].GetSegmentLine(), extend);
                    Point2d[] hits = line.IntersectPoint(axis);
                    if (hits == null) hits = line.IntersectPoint(reverseAxis);
                    if (hits == null) continue;
                    double distance = (hits[0] - Anchor).Length();
                    if (distance < tolerance)
                    {
                        startHits.Add(new Tuple<SegmentChain, double, bool>(chain, distance, false));
                        continue;
                    }
                    Point2d end = Anchor + Direction * Width;
                    distance = (hits[0] - end).Length();
                    if (distance < tolerance) endHits.Add(new Tuple<SegmentChain, double, bool>(chain, distance, false));
                }
            }

            // With no candidate chain, a synthetic perpendicular leader is made through Anchor. It
            // runs from 2 heights on one side to 4 on the other, so Height 300 gives -600 to +1200
            // along the normal.
            if (startHits.Count == 0 && endHits.Count == 0)
            {
                LeaderAtStart = true;
                Vector2d normal = Direction.Rotate90();
                LeaderSegments = new Segment[] { new Segment(Anchor - normal * Height * 2d, Anchor + normal * Height * 4d, true) };
            }
            else
            {
                best = null;
                // Any start hit beats every end hit whatever the distance; within each list the
                // nearest crossing wins.
                if (startHits.Count > 0)
                {
                    startHits = startHits.OrderBy(F => F.Item2).ToList();
                    best = startHits[0];
                }
                if (best == null && endHits.Count > 0)
                {
                    endHits = endHits.OrderBy(F => F.Item2).ToList();
                    best = endHits[0];
                }
                // Removing the chain from the caller's list stops later callouts claiming the same
                // leader, so the order callouts run in decides who gets contested chains.
                chains.Remove(best.Item1);
                LeaderAtStart = best.Item3;
                LeaderSegments = best.Item1.Segments.ToArray();
            }
        }

        internal Bound2d GetSearchBounds()
        {
            // The box covers every leader endpoint and is widened by 500.
            if (LeaderSegments == null) return Bound2d.Infinity;
            Bound2d bounds = Bound2d.Infinity;
            foreach (Segment segment in LeaderSegments)
            {
                bounds.Add(segment.GetStart());
                bounds.Add(segment.GetEnd());
            }
            return GeometryHelpers.Inflate(bounds, 500d);
        }

        internal void FindNumberText(List<Label2> list)
        {
            // Needs LeaderSegments already set, and uses the segment at the text end of the
            // leader.
            Segment leader = LeaderAtStart ? LeaderSegments[0] : LeaderSegments.Last();
            Point2d nearest = leader.GetSegmentLine().LatelyPoint(Anchor);
            bool fromStart = true;
            // The sign tells which side of the text the leader meets. When the nearest point lies
            // ahead of Anchor, the distance is measured from EndPoint instead, and labels are
            // matched by their end points.
            double distance = Direction * (nearest - Anchor);
            if (distance > 0d)
            {
                fromStart = false;
                distance = Direction * (nearest - EndPoint);
            }
            for (int h = 0; h < list.Count; h++)
            {
                Label2 label = list[h];
                // Status -1 marks a label already claimed by some callout.
                if (label.Status == -1) continue;
                if (Math.Abs(Direction * label.Direction) < 0.96) continue;
                Vector2d delta = leader.GetStart() - (fromStart ? label.Anchor : label.EndPoint);
                double along = Direction * delta;
                // A label is kept only when its offset from the leader start, along the text, is
                // on the same side as the callout's. That offset must also be within 200 of the
                // callout's own. Its projection onto the leader must fall between -100 and the
                // leader length plus 100.
                if ((along < 0d && distance > 0d) || (along > 0d && distance < 0d)) continue;
                if (Math.Abs(along - distance) > 200d) continue;
                delta = (fromStart ? label.Anchor : label.EndPoint) - leader.GetStart();
                double projected = leader.Direction * delta;
                if (projected < -100d) continue;
                if (projected > leader.Length2 + 100d) continue;
                if (Labels == null) Labels = new List<Label2>();
                // Offset becomes the signed lateral distance from the callout line, which drives
                // the gap pruning below.
                label.Offset = Direction.Rotate90() * (label.Anchor - Anchor);
                label.Status = -1;
                Labels.Add(label);
            }
            if (Labels == null || Labels.Count == 1) return;
            // Labels are ordered by lateral offset and adjacent gaps are checked. A gap over two
            // heights cuts off the lower label and all after it, and resets their Status to 0 so
            // other callouts can claim them. With Height 250 and offsets -100, -300, -1200, only
            // -1200 is dropped.
            Labels = Labels.OrderByDescending(F => F.Offset).ToList();
            for (int x = 0; x < Labels.Count - 1; x++)
            {
                // When a pair straddles the callout line, the upper label's gap is measured to
                // zero instead. If that passes, the loop moves on to the pair starting two places
                // further.
                double next = (Labels[x].Offset > 0d && Labels[x + 1].Offset < 0d) ? 0d : Labels[x + 1].Offset;
                if (Math.Abs(next - Labels[x].Offset) > Height * 2d)
                {
                    while (Labels.Count > x + 1)
                    {
                        int last = Labels.Count - 1;
                        Labels[last].Status = 0;
                        Labels.RemoveAt(last);
                    }
                    return;
                }
                if (next == 0d) x++;
            }
        }

        /// <summary>
        /// Unlike FindNumberText, the label's Status is not changed here.
        /// </summary>
        internal void AddLabel(Label2 label)
        {
            if (Labels == null) Labels = new List<Label2>();
            Vector2d delta = label.Anchor - Anchor;
            label.Offset = Direction.Rotate90() * delta;
            Labels.Add(label);
        }

        /// <summary>
        /// Labels are appended as given; their Offsets are not recomputed.
        /// </summary>
        internal void AddLabels(List<Label2> labels)
        {
            if (labels == null) return;
            if (Labels == null) Labels = new List<Label2>();
            Labels.AddRange(labels);
        }

        /// <summary>
        /// The point sits 0.4 heights off Anchor along the normal (120 for Height 300), and the Z
        /// slot carries the text angle rather than an elevation.
        /// </summary>
        internal Point3d GetInsertPoint()
        {
            Vector2d normal = Direction.Rotate90();
            Point2d point = Anchor + normal * Height * 0.4;
            return new Point3d(point.X, point.Y, Angle);
        }

        /// <summary>
        /// The label must be nearly parallel and on the same side of the leader's perpendicular as
        /// this callout. Its start must be within 200 of this callout's start in that direction, or
        /// failing that its end within 200 of this callout's end. Its start must also project onto
        /// the leader between 0 and the leader length plus the label height. On success this
        /// callout's Offset holds the label's lateral distance.
        /// </summary>
        private bool IsNearLeader(Label2 label)
        {
            if (Math.Abs(Direction * label.Direction) < 0.96) return false;
            Segment leader = LeaderAtStart ? LeaderSegments[0] : LeaderSegments.Last();
            Vector2d toLabel = label.Anchor - leader.GetStart();
            Vector2d toSelf = Anchor - leader.GetStart();
            Vector2d normal = leader.Perpendicular;
            double labelSide = normal * toLabel;
            double selfSide = normal * toSelf;
            if ((labelSide < 0d && selfSide > 0d) || (labelSide > 0d && selfSide < 0d)) return false;
            if (labelSide < selfSide - 200d || labelSide > selfSide + 200d)
            {
                toLabel = label.EndPoint - leader.GetStart();
                toSelf = EndPoint - leader.GetStart();
                labelSide = normal * toLabel;
                selfSide = normal * toSelf;
                if (labelSide < selfSide - 200d || labelSide > selfSide + 200d) return false;
            }
            double along = leader.Direction * toLabel;
            if (along < 0d) return false;
            if (along > leader.Length2 + label.Height) return false;
            Offset = Direction.Rotate90() * (label.Anchor - Anchor);
            return true;
        }

        internal int GetSpanType()
        {
            // One marker gives 1 outright, and prefix ranks 6 to 8 give 0 before either pattern is
            // tried.
            string name = Name.ToUpper();
            if (name.Contains(StringTable.GetString2(81602))) return 1;
            if (GetPrefixRank() > 5) return 0;
            Regex regex = new Regex(StringTable.GetString2(81610), RegexOptions.IgnoreCase);
            if (regex.IsMatch(name)) return 1;
            regex = new Regex(StringTable.GetString2(81626), RegexOptions.IgnoreCase);
            if (regex.IsMatch(name)) return 2;
            return 0;
        }

        /// <summary>
        /// The first entry found in the upper-cased name wins, so the order of checks matters when
        /// a name holds more than one; 8 means none matched.
        /// </summary>
        internal int GetPrefixRank()
        {
            string name = Name.ToUpper();
            if (name.Contains(StringTable.GetString2(81642))) return 1;
            if (name.Contains(StringTable.GetString2(81652))) return 2;
            if (name.Contains(StringTable.GetString2(81662))) return 3;
            if (name.Contains(StringTable.GetString2(81672))) return 4;
            if (name.Contains(StringTable.GetString2(81680))) return 5;
            if (name.Contains(StringTable.GetString2(81688))) return 6;
            if (name.Contains(StringTable.GetString2(81696))) return 7;
            return 8;
        }

        /// <summary>
        /// Each tag must be an IText or the cast throws. The result is the first positive MidLevel
        /// found, or 0.
        /// </summary>
        internal static int ParseBeamWidth(List<Snow.Entity> tags)
        {
            foreach (Snow.Entity entity in tags)
            {
                Snow.IText text = (Snow.IText)entity;
                int number = 0;
                TryParse(text, ref number);
                if (number > 0) return number;
            }
            return 0;
        }

        /// <summary>
        /// Works like the constructor, but the name comes from BeamFocus.ExtName and is removed
        /// from text. The caller's text is left holding the remainder, and null means neither a
        /// number pair nor a name was found.
        /// </summary>
        internal static TextSegment ExtractName(ref string text)
        {
            TextSegment segment = null;
            if (Regex.IsMatch(text, string.Concat(StringTable.GetString2(81704), MarkedText.Exp, StringTable.GetString2(81722))))
            {
                segment = new TextSegment();
                Match numbers = Regex.Match(text, string.Concat(StringTable.GetString2(81740), MarkedText.Exp, StringTable.GetString2(81762)));
                segment.MidLevel = Math.Abs(int.Parse(numbers.Groups[StringTable.GetString2(81784)].Value));
                segment.TopLevel = Math.Abs(int.Parse(numbers.Groups[StringTable.GetString2(81790)].Value));
                text = text.Replace(numbers.Value, "");
            }
            string name = BeamFocus.ExtName(ref text);
            if (!string.IsNullOrEmpty(name))
            {
                if (segment == null) segment = new TextSegment();
                segment.Name = name;
                // Replace removes every occurrence of the name, not just the first.
                text = text.Replace(name, "");
            }
            return segment;
        }

        /// <summary>Width and height taken from a size that has them.</summary>
        internal void ApplySize(BeamSize size)
        {
            // A size without a width leaves both numbers unchanged.
            if (size.Width == 0) return;
            MidLevel = size.Width;
            TopLevel = size.Height1;
        }

        /// <summary>The number of characters in the beam's name.</summary>
        internal int GetCodeLength()
        {
            return Name.Trim().Length;
        }

        internal bool MatchLabel(Label2 label, ref bool numbersFound, bool parseNumbers = true)
        {
            // The texts must be nearly parallel and their anchors within one text height on the
            // raw Y axis.
            if (Math.Abs(Direction * label.Direction) < 0.996) return false;
            if (Math.Abs(Anchor.Y - label.Anchor.Y) > Height) return false;
            if (!parseNumbers) return true;
            // Numbers are parsed only when MarkedText.Extract rejects the content. numbersFound is
            // only ever set to true here, so the caller must reset it, and the method returns true
            // whether or not numbers were found.
            if (!MarkedText.Extract(label.Content))
            {
                if (Regex.IsMatch(label.Content, StringTable.GetString2(81796) + MarkedText.Exp + StringTable.GetString2(81806)))
                {
                    Match numbers = Regex.Match(label.Content, StringTable.GetString2(81816) + MarkedText.Exp + StringTable.GetString2(81838));
                    MidLevel = Math.Abs(int.Parse(numbers.Groups[StringTable.GetString2(81860)].Value));
                    TopLevel = Math.Abs(int.Parse(numbers.Groups[StringTable.GetString2(81866)].Value));
                    numbersFound = true;
                }
            }
            return true;
        }

        internal static List<TextSegment> LoadTable(string text)
        {
            if (string.IsNullOrEmpty(text)) return new List<TextSegment>();
            List<TextSegment> result = new List<TextSegment>();
            // One string-table entry is swapped for another before the split on '|'. Each part
            // needs a name or number prefix plus non-empty remaining text, and that text becomes
            // the callout's single label.
            string[] parts = text.Replace(StringTable.GetString2(81872), StringTable.GetString2(81878)).Split(new char[] { '|' });
            foreach (string part in parts)
            {
                string rest = part;
                TextSegment segment = ExtractName(ref rest);
                if (segment == null || string.IsNullOrEmpty(rest)) continue;
                Label2 label = new Label2();
                label.Content = rest;
                segment.AddLabel(label);
                result.Add(segment);
            }
            return result;
        }

        internal int GetSortKey()
        {
            // Unlike GetPrefixRank, every check runs and the last match wins; the rank is then
            // scaled by 100.
            int key = 8;
            string name = Name.ToUpper();
            if (name.Contains(StringTable.GetString2(81884))) key = 1;
            if (name.Contains(StringTable.GetString2(81894))) key = 2;
            if (name.Contains(StringTable.GetString2(81904))) key = 3;
            if (name.Contains(StringTable.GetString2(81914))) key = 4;
            if (name.Contains(StringTable.GetString2(81922))) key = 5;
            if (name.Contains(StringTable.GetString2(81930))) key = 6;
            if (name.Contains(StringTable.GetString2(81938))) key = 7;
            key *= 100;
            // The pattern and fixed substrings are stripped before the two matches are taken.
            name = Regex.Replace(name, StringTable.GetString2(81946), "");
            name = name.Replace(StringTable.GetString2(81988), "").Replace(StringTable.GetString2(81998), "");
            name = name.Replace(StringTable.GetString2(82008), "").Replace(StringTable.GetString2(82018), "");
            name = name.Replace(StringTable.GetString2(82028), "").Replace(StringTable.GetString2(82038), "");
            name = name.Replace(StringTable.GetString2(82048), "").Replace(StringTable.GetString2(82056), "");
            name = name.Replace(StringTable.GetString2(82064), "").Replace(StringTable.GetString2(82072), "");
            name = name.Replace(StringTable.GetString2(82080), "").Replace(StringTable.GetString2(82086), "");
            Match number = Regex.Match(name, StringTable.GetString2(82094));
            Match letter = Regex.Match(name, StringTable.GetString2(82104));
            // The first byte of the second match and the value of the first are added. Rank 3 with
            // a byte of 75 and a number of 12 gives 387; with neither match, 1,000,000 is added.
            if (letter.Success) key += new ASCIIEncoding().GetBytes(letter.Value)[0];
            if (number.Success) key += int.Parse(number.Value);
            if (!number.Success && !letter.Success) key += 1000000;
            return key;
        }

        internal override TextEntity Clone()
        {
            // The name and parsed numbers are copied on top of what base.Clone produces.
            TextSegment copy = (TextSegment)base.Clone();
            copy.TopLevel = TopLevel;
            copy.MidLevel = MidLevel;
            copy.BeamCount = BeamCount;
            copy.Name = Name;
            return copy;
        }

        internal bool AttachToBeam(BeamTracing.Beam beam)
        {
            if (string.IsNullOrWhiteSpace(Name)) return false;
            // With no leader, a callout can attach only when its name starts with the string-table
            // marker and it lies alongside the beam.
            if (LeaderSegments == null)
            {
                if (!Name.StartsWith(StringTable.GetString2(82126))) return false;
                double dot = Direction * beam.Direction;
                if (Math.Abs(dot) < 0.96) return false;
                Point2d start = beam.GetStart();
                Vector2d axis = beam.Direction;
                // When the text points against the beam, the far end becomes the origin and the
                // axis is reversed, so along runs the way the text reads.
                if (dot < 0d)
                {
                    start = beam.GetEnd();
                    axis = axis.R();
                }
                Vector2d delta = Anchor - start;
                double along = axis * delta;
                if (along < 0d || along > beam.Length2) return false;
                axis = axis.Rotate90();
                along = axis * delta;
                // The lateral slack is two text heights beyond the beam width. Width 300 and
                // Height 250 allow 800.
                if (Math.Abs(along) - beam.Width > Height * 2d) return false;
                // The zero-length leader at Anchor sends later calls down the leader branch.
                LeaderSegments = new Segment[] { new Segment(Anchor, Anchor, true) };
                return true;
            }
            // Uses the leader end away from the text: the opposite end to the one FindNumberText
            // picks.
            Segment leader = LeaderAtStart ? LeaderSegments[LeaderSegments.Length - 1] : LeaderSegments[0];
            return beam.IsWallInRange(leader, 0.96);
        }

        public override string ToString()
        {
            // The label count prints as 0 when the list is null.
            return Name + StringTable.GetString2(82134) + MidLevel.ToString() + StringTable.GetString2(82140) + TopLevel.ToString() + StringTable.GetString2(82146) + (Labels != null ? Labels.Count : 0).ToString();
        }

        static TextSegment()
        {
            // Runs once before the type's first use.
            NamePattern = new Regex(StringTable.GetString2(82158));
        }

        private int CompareAlong(Label2 first, Label2 second)
        {
            // Labels are ordered by how far their anchors lie along the text direction from this
            // callout's Anchor.
            return ((first.Anchor - Anchor) * Direction).CompareTo((second.Anchor - Anchor) * Direction);
        }

        private bool SameName(TextSegment other)
        {
            // Names are compared by GeometryHelpers.EqualsIgnoringMarkup, not by plain string
            // equality.
            return GeometryHelpers.EqualsIgnoringMarkup(other.Name, Name);
        }
    }
}
