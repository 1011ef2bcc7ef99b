/*
 * Models a beam reinforcement bar as a polyline of points with a spec, tier, owners, positions,
 * optional hooks and two anchor flags. The static Create methods place single-point top, bottom
 * and side bars across the beam section, which later receive more points. The Find methods choose
 * a partner in a list by spec, elevation and end distance or direction. MergeWith and ConnectWith
 * append that partner's points and take over its end data. The trim and cut methods shorten either
 * end, and TrimEnd and CutEndAt reverse the point list around the start-side routine and then
 * restore its order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using UtilityBeam;
using BeamSettings;

namespace BeamModels
{
    /// <summary>
    /// One reinforcement bar whose shape is Points; most methods read the ends through GetPoint
    /// with negative indexes, so -1 is the last point and -2 the one before it.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    internal class BeamSegment
    {
        /// <summary>
        /// Set per builder: the layer in CreateTopBars, a countdown over layers in
        /// CreateBottomBars, and odd or even numbers in CreateSideBars.
        /// </summary>
        internal int Number;
        internal JB_ZJ Spec;
        /// <summary>
        /// FindCollinear only joins a candidate whose StartTier equals this EndTier, and merging
        /// copies the partner's EndTier.
        /// </summary>
        internal byte StartTier;
        internal byte EndTier;
        internal object StartOwner;
        internal object EndOwner;
        internal ToolWeiZhiEnum StartPosition;
        internal ToolWeiZhiEnum EndPosition;
        internal bool IsMarked = false;
        internal bool IsLocked = false;
        /// <summary>
        /// The spacing between neighbouring bars; the nearest and closest-joinable searches use the
        /// smaller of two spacings as their distance limit.
        /// </summary>
        internal double Spacing = 0;
        public List<GangJinPoint> Points;
        /// <summary>
        /// Bit 0x80 holds the start anchor state and bit 0x40 the end anchor state.
        /// </summary>
        internal byte Flags = 0;
        internal bool IsStartAnchored()
        {
            return (Flags & 0x80) == 0x80;
        }
        internal void SetStartAnchored(bool value)
        {
            // Keeps the low seven bits and clears 0x80, then sets 0x80 when value is true.
            Flags &= 127;
            if (value) Flags |= 128;
        }
        internal bool IsEndAnchored()
        {
            return (Flags & 0x40) == 0x40;
        }
        internal void SetEndAnchored(bool value)
        {
            // Keeps only bit 0x80 and clears every other bit, then sets 0x40 when value is true.
            Flags &= 128;
            if (value) Flags |= 64;
        }
        internal GangJinPoint GetPoint(int index)
        {
            // A negative index counts from the end, so with 5 points -1 becomes 4 and -2 becomes
            // 3.
            if (index < 0)
                index = Points.Count + index;
            return Points[index];
        }
        internal void SetPoint(int index, GangJinPoint point)
        {
            if (index < 0)
                index = Points.Count + index;
            Points[index] = point;
        }
        internal HookModel StartHook = null;
        internal HookModel EndHook = null;
        public BeamSegment()
        {
        }
        /// <summary>
        /// Builds a single-point bar whose start and end tiers both come from key.Tier and whose
        /// spec comes from key.Pair.
        /// </summary>
        private BeamSegment(LayerKey key, int number, GangJinPoint point, object startOwner, ToolWeiZhiEnum startPosition, object endOwner, ToolWeiZhiEnum endPosition)
        {
            Points = new List<GangJinPoint>() { point };
            Number = number;
            StartTier = key.Tier;
            EndTier = key.Tier;
            Spec = key.Pair;
            StartOwner = startOwner;
            StartPosition = startPosition;
            EndOwner = endOwner;
            EndPosition = endPosition;
        }

        /// <summary>
        /// Sums the plan (2D) distances between consecutive points, so Z changes add nothing and a
        /// single point gives 0.
        /// </summary>
        internal double GetLength()
        {
            double num = 0;
            for (int i = 1; i < Points.Count; i++)
            {
                Point2d previous = Points[i - 1].To2d();
                Point2d current = Points[i].To2d();
                num += (previous - current).Length();
            }
            return num;
        }

        /// <summary>
        /// Returns the index of the first single-point bar with the same Spec whose first point is
        /// within 3 of this first point, or -1.
        /// </summary>
        internal int FindCoincident(List<BeamSegment> List)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (!(List[i].Points.Count != 1))
                {
                    if (this.Spec == List[i].Spec)
                    {
                        if (Points[0].IsNear(List[i].Points[0], 3))
                        {
                            return i;
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Compares only the Y of the first points, so it finds the closest bar in the same section
        /// line. The limit is the smaller of this Spacing and the Spacing of the first list entry,
        /// whichever entry is being tested. A later entry replaces the best one only when strictly
        /// closer, so ties keep the earlier index.
        /// </summary>
        internal int FindNearest(List<BeamSegment> List)
        {
            if (List.Count == 0)
            {
                return -1;
            }
            int num = 2147483647;
            int result = -1;
            double val = Math.Min(Spacing, List[0].Spacing);
            for (int i = 0; i < List.Count; i++)
            {
                if (!(List[i].Points.Count != 1))
                {
                    if (this.Spec == List[i].Spec)
                    {
                        int num2 = Math.Abs(Points[0].Y - List[i].Points[0].Y);
                        if (num2 <= val)
                        {
                            if (num2 < num)
                            {
                                result = i;
                                num = num2;
                            }
                        }
                    }
                }
            }
            return result;
        }

        //得到另一个端部
        internal BeamSegment CutAt(Line2d line, bool isFist)
        {
            // Returns a two-point copy and leaves this bar unchanged; both points take the Z of
            // the first point.
            BeamSegment ski = Clone();
            List<GangJinPoint> list = new List<GangJinPoint>();
            if (isFist)
            {
                // The cut line meets the infinite line through the first two points, and the
                // intersection is put before the original first point.
                Line2d other = new Line2d(this.GetPoint(0).To2d(), this.GetPoint(1).To2d());
                Point2d ints = line.IntersectPoint(other);
                list.Add(new GangJinPoint(ints.X, ints.Y, this.GetPoint(0).Z));
                list.Add(GetPoint(0));
            }
            else
            {
                // The last point comes first and the intersection with the line through the last
                // two points comes second.
                Line2d other = new Line2d(this.GetPoint(-1).To2d(), this.GetPoint(-2).To2d());
                Point2d ints = line.IntersectPoint(other);
                list.Add(GetPoint(-1));
                list.Add(new GangJinPoint(ints.X, ints.Y, this.GetPoint(0).Z));
            }

            ski.Points = list;
            return ski;
        }
        #region 一体钩
        /// <summary>
        /// Joins this end to a candidate that has no start hook, the same Spec, first points within
        /// 49 in Z, and a start within 5 of this end point. It returns -1 when this bar already has
        /// an end hook.
        /// </summary>
        internal int FindMatch(List<BeamSegment> List)
        {
            if (EndHook != null)
                return -1;
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i] != null)
                {
                    BeamSegment v = List[i];
                    if (v.StartHook == null)
                    {
                        if (Spec == v.Spec)
                        {
                            if (Math.Abs(GetPoint(0).Z - v.GetPoint(0).Z) <= 49)
                            {
                                if ((GetPoint(-1) - v.GetPoint(0)).Length() < 5)
                                    return i;
                            }
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Chooses among candidates whose start is within the smaller of the two Spacings from this
        /// end point.
        /// </summary>
        internal int FindClosestJoinable(List<BeamSegment> List)
        {
            if (EndHook != null) return -1;
            int num = -1;
            double num2 = double.MaxValue;
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i] != null)
                {
                    BeamSegment v = List[i];
                    if (v.StartHook == null)
                        if (Spec == v.Spec)
                        {
                            if (Math.Abs(GetPoint(0).Z - v.GetPoint(0).Z) <= 49)
                            {
                                double num3 = Math.Min(Spacing, v.Spacing);
                                Vector3d vector3d = (GetPoint(-1) - v.GetPoint(0));
                                double value = vector3d.Length();
                                if (value <= num3)
                                {
                                    // On the first hit num2 is double.MaxValue, so the 25-unit
                                    // test fails before List[num] is read, and value <= num2 takes
                                    // the candidate. Later, a candidate within 25 of the best
                                    // distance that has a different Number from both the current
                                    // best and this bar wins even if it is farther. Equal
                                    // distances go to the later candidate.
                                    if ((Math.Abs(value - num2) < 25.0 &&
                                        v.Number != List[num].Number &&
                                        v.Number != Number) || value <= num2)
                                    {
                                        num = i;
                                        num2 = value;
                                    }
                                }
                            }
                        }
                }
            }
            return num;
        }

        /// <summary>
        /// Needs at least two points here and in each candidate, because it reads GetPoint(-2) and
        /// v.GetPoint(1).
        /// </summary>
        internal int FindCollinear(List<BeamSegment> List)
        {
            if (EndHook != null)
                return -1;
            // The unit direction of the last segment; its 90-degree rotation measures sideways
            // offset.
            Vector2d vector2d2 = (GetPoint(-1) - GetPoint(-2)).To2d().Normal();
            Vector2d vector2d3 = vector2d2.Rotate90();
            for (int i = 0; i < List.Count; i++)
            {
                if (List[i] != null)
                {
                    BeamSegment v = List[i];
                    // Candidates whose start tier differs from this end tier are skipped.
                    if (EndTier != List[i].StartTier)
                        continue;
                    if (v.StartHook == null)
                    {
                        if (Spec == v.Spec)
                        {
                            if (Math.Abs(GetPoint(0).Z - v.GetPoint(0).Z) <= 2)
                            {
                                Vector2d vector2d4 = (v.GetPoint(1) - v.GetPoint(0)).To2d().Normal();
                                // Segments must be parallel or opposite; a dot product of at least
                                // 0.99997 allows about 0.44 degrees.
                                if (Math.Abs((vector2d2 * vector2d4)) >= 0.99997)
                                {
                                    // The candidate start may lie at most 2 units off this end
                                    // segment's line, measured along the rotated normal.
                                    if (Math.Abs(vector2d3 * (GetPoint(-1) - v.GetPoint(0)).To2d()) <= 2.0)
                                    {
                                        return i;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Changes other's points as well as this bar's, so other should not be reused afterwards.
        /// </summary>
        internal void MergeWith(BeamSegment other, bool extend)
        {
            if (extend)
            {
                Line2d line2d3 = new Line2d(GetPoint(-1).To2d(), GetPoint(-2).To2d());
                Line2d line2d4 = new Line2d(other.GetPoint(0).To2d(), other.GetPoint(1).To2d());
                Point2d point2d3 = GetPoint(-1).To2d();
                Point2d point2d4 = GetPoint(-2).To2d();
                // Shifts the end point 50 along the line through the last two points. If that
                // segment is shorter than 50, the shift is half its length, so a 30-long last
                // segment moves the end by 15.
                Vector2d vector = line2d3.Vector * 50.0;
                if ((point2d3 - point2d4).Length() < 50.0)
                    vector = line2d3.Vector * (point2d3 - point2d4).Length() * 0.5;
                GangJinPoint endPoint = GetPoint(-1);
                endPoint = new GangJinPoint(endPoint.X + vector.X, endPoint.Y + vector.Y, endPoint.Z);
                // Marks the moved end point with a Bulge of double.MaxValue.
                endPoint.Bulge = double.MaxValue;
                SetPoint(-1, endPoint);

                // Moves other's start in the same way along the line through its first two points.
                vector = line2d4.Vector * 50.0;
                point2d3 = other.GetPoint(0).To2d();
                point2d4 = other.GetPoint(1).To2d();
                if ((point2d3 - point2d4).Length() < 50.0)
                    vector = line2d4.Vector * (point2d3 - point2d4).Length() * 0.5;
                GangJinPoint startPoint = other.Points[0];
                startPoint = new GangJinPoint(startPoint.X + vector.X, startPoint.Y + vector.Y, startPoint.Z);
                other.SetPoint(0, startPoint);
            }
            // Drops other's first point when it lies within 2 of this end, so the joint is not
            // stored twice.
            if (GetPoint(-1).IsNear(other.GetPoint(0), 2))
                other.Points.RemoveAt(0);
            this.Points.AddRange(other.Points);
            this.EndPosition = other.EndPosition;
            this.EndOwner = other.EndOwner;
            // Unlike ConnectWith, this also takes other's end hook.
            this.EndHook = other.EndHook;
            this.EndTier = other.EndTier;
            SetEndAnchored(other.IsEndAnchored());
        }
        #endregion
        /// <summary>
        /// Does nothing when length exceeds the total length minus 1. Removed points gather in
        /// item, and keepRemoved replaces Points with them, so the bar becomes the cut-off piece.
        /// </summary>
        internal void TrimStart(int length, bool keepRemoved)
        {
            List<GangJinPoint> item = new List<GangJinPoint>();
            if (length > (GetLength() - 1))
            {
                return;
            }
            while (true)
            {
                if (this.Points.Count == 1)
                {
                    break;
                }
                else
                {
                    GangJinPoint gangJinPoint = this.Points[0];
                    GangJinPoint gangJinPoint2 = this.Points[1];
                    Vector3d vector3d = gangJinPoint2 - gangJinPoint;
                    // The segment length is rounded by RoundToTenth before the subtraction, and
                    // rest is what remains to cut past this segment.
                    double rest = length - GeometryHelpers.RoundToTenth(vector3d.Length());
                    // Example: points at 0, 100 and 200 on a line with length 150. The first pass
                    // gives rest 50, drops the point at 0 and sets length to 50. The second gives
                    // rest -50, so a point at 150 replaces the point at 100.
                    if (rest <= 1.0)
                    {
                        GangJinPoint gangJinPoint3 = gangJinPoint + vector3d.Normal() * length;
                        item.Add(this.Points[0]);
                        item.Add(gangJinPoint3);
                        this.Points[0] = gangJinPoint3;
                        break;
                    }
                    if (rest > 0.0)
                    {
                        item.Add(this.Points[0]);
                        this.Points.RemoveAt(0);
                        length = (int)rest;
                    }
                }
            }
            if (keepRemoved)
                this.Points = item;
        }
        /// <summary>
        /// Reverses, trims from the start and reverses back, so keepRemoved leaves the removed end
        /// piece in the original direction.
        /// </summary>
        internal void TrimEnd(int length, bool keepRemoved)
        {
            this.Points.Reverse();
            this.TrimStart(length, keepRemoved);
            this.Points.Reverse();
        }
        /// <summary>
        /// Walks the segments from the start and replaces the first point of the first segment
        /// whose line meets the cut line within 5 of the segment's bounds.
        /// </summary>
        internal void CutStartAt(Line2d line, bool keepRemoved)
        {
            List<GangJinPoint> list = new List<GangJinPoint>();
            GangJinPoint item = this.Points[0];

            while (true)
            {
                // When no segment matched, the last removed start point is put back before the
                // remaining point, which leaves two points.
                if (this.Points.Count == 1)
                {
                    list.Add(this.Points[0]);
                    this.Points.Insert(0, item);
                    break;
                }
                item = this.Points[0];
                GangJinPoint gangJinPoint = this.Points[1];
                list.Add(item);
                SegmentLine2d segment = new SegmentLine2d(item.To2d(), gangJinPoint.To2d());
                Line2d segmentLine = new Line2d(segment);
                if (line.isIntersect(segmentLine))
                {
                    Point2d p = segmentLine.IntersectPoint(line);
                    if (StaticDebugClass.IsWithinSegmentBounds(segment, p, 5))
                    {
                        // The new point takes the Z of the segment's second point.
                        GangJinPoint gangJinPoint2 = new GangJinPoint(p, gangJinPoint.Z, 0);
                        list.Add(gangJinPoint2);
                        this.Points[0] = gangJinPoint2;
                        break;
                    }
                }
                // The segment did not contain the cut, so its start point is dropped and the next
                // segment is tried.
                this.Points.RemoveAt(0);
            }
            if (keepRemoved)
                this.Points = list;
        }
        /// <summary>
        /// Mirrors CutStartAt on the end by reversing the points before and after the call.
        /// </summary>
        internal void CutEndAt(Line2d line, bool keepRemoved)
        {
            this.Points.Reverse();
            this.CutStartAt(line, keepRemoved);
            this.Points.Reverse();
        }

        /// <summary>
        /// The same end extension as MergeWith with extend. Unlike MergeWith, the end hook is kept, and no
        /// coincident point is removed before the points are appended.
        /// </summary>
        internal void ConnectWith(BeamSegment other)
        {
            Line2d line2d3 = new Line2d(GetPoint(-1).To2d(), GetPoint(-2).To2d());
            Line2d line2d4 = new Line2d(other.GetPoint(0).To2d(), other.GetPoint(1).To2d());
            Point2d point2d3 = GetPoint(-1).To2d();
            Point2d point2d4 = GetPoint(-2).To2d();
            Vector2d vector = line2d3.Vector * 50.0;
            if ((point2d3 - point2d4).Length() < 50.0)
                vector = line2d3.Vector * (point2d3 - point2d4).Length() * 0.5;
            GangJinPoint endPoint = GetPoint(-1);
            endPoint = new GangJinPoint(endPoint.X + vector.X, endPoint.Y + vector.Y, endPoint.Z);
            // The extended end point gets the same Bulge marker as in MergeWith.
            endPoint.Bulge = double.MaxValue;
            SetPoint(-1, endPoint);

            vector = line2d4.Vector * 50.0;
            point2d3 = other.GetPoint(0).To2d();
            point2d4 = other.GetPoint(1).To2d();
            if ((point2d3 - point2d4).Length() < 50.0)
                vector = line2d4.Vector * (point2d3 - point2d4).Length() * 0.5;
            GangJinPoint startPoint = other.Points[0];
            startPoint = new GangJinPoint(startPoint.X + vector.X, startPoint.Y + vector.Y, startPoint.Z);
            other.SetPoint(0, startPoint);
            // Appends every point of other, including its moved start.
            this.Points.AddRange(other.Points);
            this.EndPosition = other.EndPosition;
            this.EndOwner = other.EndOwner;
            this.EndTier = other.EndTier;
            SetEndAnchored(other.IsEndAnchored());
        }

        internal static List<BeamSegment> CreateTopBars(BeamLayerSet layers, object startOwner, object endOwner, ToolWeiZhiEnum startPosition, ToolWeiZhiEnum endPosition, int top, int width, int height)
        {
            List<BeamSegment> list = new List<BeamSegment>();
            // Index 0 of the offsets is used for the sides and index 1 for the top or bottom; num
            // is the width between the outer bars and num2 is half of it.
            int[] array = GeometryHelpers.Setup.GetMainBarOffsets(width, height);
            int num = width - array[0] * 2;
            double num2 = num * 0.5;
            double num3 = top - array[1];
            {
                foreach (BeamLayer current in layers)
                {
                    // Clears IsUsed on every entry of each layer before the layer is laid out.
                    current.ForEach(delegate (JBLayer F)
                   {
                       F.IsUsed = false;
                   });
                    // num is an int, so the division is integer division. With a span of 250,
                    // three bars are spaced 125 apart and four bars 83 apart; a single bar gets
                    // the whole span.
                    double num4 = num / ((current.Count == 1) ? 1 : (-1 + current.Count));
                    // Layer 1 sits at top minus the vertical offset, and each higher layer number
                    // is 50 lower.
                    int num5 = GeometryHelpers.RoundToTenth(num3 - (-1 + current.Layer) * 50);
                    for (int i = 0; i < current.Count; i++)
                    {
                        // Bars run from +num2 down across the width; with width 300 and a side
                        // offset of 25, three bars sit at Y 125, 0 and -125.
                        GangJinPoint point = new GangJinPoint(0.0, (int)(num2 - num4 * i), num5);
                        BeamSegment segment = new BeamSegment(current[i].Key, current.Layer, point, startOwner, startPosition, endOwner, endPosition);
                        segment.Spacing = num4;
                        list.Add(segment);
                    }
                }
                return list;
            }
        }
        internal static List<BeamSegment> CreateBottomBars(BeamLayerSet layers, object startOwner, object endOwner, int top, int width, int height)
        {
            int[] array = GeometryHelpers.Setup.GetMainBarOffsets(width, height);
            int num = width - array[0] * 2;
            double num2 = num * 0.5;
            // Starts at the bottom face plus the vertical offset; the layer with the highest Layer
            // number sits there, and each lower number is 50 higher.
            double num3 = top - height + array[1];
            int num4 = layers.Max(F => F.Layer);
            List<BeamSegment> list = new List<BeamSegment>();
            // Numbers count down from layers.Count, one per layer in enumeration order. Spacing is
            // not set here, so these bars keep 0.
            int index = layers.Count;
            foreach (BeamLayer current in layers)
            {
                double num5 = num / ((current.Count == 1) ? 1 : (current.Count - 1));
                int num6 = GeometryHelpers.RoundToTenth(num3 + (num4 - current.Layer) * 50);
                for (int i = 0; i < current.Count; i++)
                {
                    GangJinPoint point = new GangJinPoint(0.0, (int)(num2 - num5 * i), num6);
                    BeamSegment item = new BeamSegment(current[i].Key, index, point, startOwner, ToolWeiZhiEnum.开始, endOwner, ToolWeiZhiEnum.结束);
                    list.Add(item);
                }
                index--;
            }
            return list;
        }
        internal static List<BeamSegment> CreateSideBars(Grand.BeamTwist twist, int top, int width, int height, object startOwner, object endOwner)
        {
            if (twist.JZ.ZJ == 0)
            {
                return new List<BeamSegment>();
            }
            // When the sum is not positive it is doubled before being taken from the height,
            // giving the height to share between side bars.
            int num = GeometryHelpers.Setup.WaistCoverThickness + GeometryHelpers.Setup.MainStepSize;
            int num2 = (num > 0) ? num : (num * 2);
            num2 = height - num2;
            int num3 = 0;
            // With IsSL, the number of pairs is half of SL; otherwise it comes from the height
            // divided by SL, less 0.85, rounded and kept at 0 or more.
            if (twist.IsSL)
            {
                num3 = twist.SL / 2;
            }
            else
            {
                num3 = Math.Max(0, (int)Math.Round(num2 / twist.SL - 0.85));
            }
            // The height is split into num3 + 1 gaps; for example 550 with 2 pairs gives gaps of
            // 183.
            num2 /= num3 + 1;
            int[] array = GeometryHelpers.Setup.GetMainBarOffsets(width, height);
            int num4 = width - array[0] * 2;
            double y = num4 * 0.5;
            double y2 = (double)(-(double)num4 * 0.5);
            // Both sides share one key built from the twist spec, with a second value of 1 when
            // IsN is set and 0 otherwise.
            LayerKey layerKey = new LayerKey(twist.JZ, twist.IsN ? 1 : 0);
            int z = top - height + num;
            GangJinPoint leftPoint = new GangJinPoint(0.0, y, z);
            GangJinPoint rightPoint = new GangJinPoint(0.0, y2, z);
            BeamSegment leftSegment = new BeamSegment(layerKey, 1, leftPoint, startOwner, ToolWeiZhiEnum.开始, endOwner, ToolWeiZhiEnum.结束);

            BeamSegment rightSegment = new BeamSegment(layerKey, 2, rightPoint, startOwner, ToolWeiZhiEnum.开始, endOwner, ToolWeiZhiEnum.结束);
            List<BeamSegment> list = new List<BeamSegment>();
            // Left copies get odd numbers and right copies even ones. Each pair is raised by gap *
            // (i + 1), so the first pair sits one gap above z.
            for (int i = 0; i < num3; i++)
            {
                BeamSegment leftCopy = leftSegment.CopyRaised(num2 * (i + 1));
                leftCopy.Number = 1 + i * 2;
                list.Add(leftCopy);

                BeamSegment rightCopy = rightSegment.CopyRaised(num2 * (i + 1));
                rightCopy.Number = 2 + i * 2;
                list.Add(rightCopy);
            }
            return list;
        }

        /// <summary>
        /// counts[1] is the last point index kept at the end and counts[0] the number of points
        /// dropped from the start. For example, 6 points with counts {1, 3} keep 4 points and then
        /// drop one, which leaves 3.
        /// </summary>
        internal void TrimPoints(int[] counts)
        {
            int num = counts[1];
            while (Points.Count - 1 > num)
            {
                Points.RemoveAt(Points.Count - 1);
                // A shortened end is no longer the real end, so it becomes 中间 and loses its
                // anchor.
                EndPosition = ToolWeiZhiEnum.中间;
                SetEndAnchored(false);
            }
            num = counts[0];
            while (num > 0)
            {
                this.Points.RemoveAt(0);
                num--;
                StartPosition = ToolWeiZhiEnum.中间;
                SetStartAnchored(false);
            }
        }
        /// <summary>
        /// Copies the point list into a new list and copies each hook through Copy; IsMarked and
        /// IsLocked are not copied.
        /// </summary>
        internal BeamSegment Clone()
        {
            return new BeamSegment
            {
                Number = Number,
                StartTier = StartTier,
                EndTier = EndTier,
                Spec = Spec,
                Spacing = Spacing,
                StartOwner = StartOwner,
                StartPosition = StartPosition,
                EndOwner = EndOwner,
                EndPosition = EndPosition,
                Points = Points.ToList(),
                Flags = Flags,
                StartHook = StartHook != null ? StartHook.Copy() : null,
                EndHook = EndHook != null ? EndHook.Copy() : null

            };
        }
        /// <summary>
        /// Copies the identity fields and the point list, then adds z to the first point's Z only;
        /// Spacing and hooks are not copied.
        /// </summary>
        private BeamSegment CopyRaised(int z)
        {
            BeamSegment segment = new BeamSegment();
            segment.Number = Number;
            segment.StartTier = StartTier;
            segment.EndTier = EndTier;
            segment.Spec = Spec;
            segment.StartOwner = StartOwner;
            segment.StartPosition = StartPosition;
            segment.EndOwner = EndOwner;
            segment.EndPosition = EndPosition;
            segment.Flags = Flags;
            segment.Points = Points.ToList();
            GangJinPoint firstPoint = segment.Points[0];
            firstPoint.Z += z;
            segment.Points[0] = firstPoint;
            return segment;
        }

    }
}
