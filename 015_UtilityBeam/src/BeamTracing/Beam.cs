/*
 * Models a straight beam of half-width Width that runs from a start point along Direction for
 * Length2. The beam is trimmed against walls and arcs, merged with overlapping beams, and collects
 * the labels lying along it. Each end carries a small state code: UpdateEndState and the clip
 * methods advance it, and the clip methods check it so they can stop early once some end counts as
 * touched and some end as blocked. Labels reach the beam in two ways. AttachLabel makes one text
 * the Anchor, which feeds the label parsing methods. TryAddHit gathers Label2 hits, which
 * ResolveForwardHits or ResolveBackwardHits then group by side and position and pass to
 * Layout.LabelCluster.
 */
using System;

namespace BeamTracing
{
    internal class Beam : SegmentModel.Segment
    {
        /// <summary>
        /// Code for the start end: 0 means nothing recorded, 1 and 3 count as touched in
        /// HasAnyEndTouched, and 2 and 3 count as blocked in HasAnyEndBlocked.
        /// </summary>
        private int startState;

        /// <summary>
        /// Same code scheme for the far end, but only UpdateEndState writes it; the clip methods
        /// and MergeWith change startState alone.
        /// </summary>
        private int endState;

        /// <summary>
        /// Distance from the centreline to each edge, so the beam is 2 * Width across; the public
        /// constructor stores the absolute value, e.g. -150 becomes 150 and the edges sit 300
        /// apart.
        /// </summary>
        internal double Width;

        /// <summary>
        /// Text claimed by AttachLabel; while it is null the parse methods return fixed fallbacks
        /// (GetLabelRank 9, ParseLabelCode 1000, ParseLabelNumber 10000, ParseLabelDigits 1000).
        /// </summary>
        internal TextSnapping.TextSegment Anchor;

        /// <summary>
        /// Labels accepted by TryAddHit, each with Offset and LateralOffset measured from this
        /// beam's start.
        /// </summary>
        internal System.Collections.Generic.List<Annotation.Label2> Hits;

        /// <summary>
        /// Tests the sum of both end codes: 3 covers the pairs 0+3, 1+2, 2+1 and 3+0, and 6 only
        /// 3+3, while sums such as 4 (2+2 or 1+3) or 5 give false; once this is true UpdateEndState
        /// changes nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsFullyBlocked() {
            int sum = endState + startState;
            return sum == 3 || sum == 6;
        }

        /// <summary>
        /// True when either end holds 1 or 3; paired with HasAnyEndBlocked as the early-exit test
        /// of both clip methods.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal bool HasAnyEndTouched() {
            if (startState == 1 || startState == 3) return true;
            else if (endState == 1 || endState == 3) return true;
            else return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal bool HasAnyEndBlocked() {
            return startState > 1 || endState > 1;
        }

        /// <summary>
        /// Called only by Clone, which copies Width, Direction, Perpendicular, start and length in
        /// afterwards; the copy gets an empty Hits list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Beam() {
            startState = 0;
            endState = 0;
            Hits = new System.Collections.Generic.List<Annotation.Label2>();
        }

        /// <summary>
        /// After the base constructor, Perpendicular is derived from Direction by Rotate90; the
        /// edge offsets in CreateOffsetWalls, OverlapsBeam, GetEdgeLines and TryAddHit all depend
        /// on it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Beam(Grand.Point2d start, Grand.Point2d end, double width) : base(start, end, true) {
            startState = 0;
            endState = 0;
            Hits = new System.Collections.Generic.List<Annotation.Label2>();
            Width = Math.Abs(width);
            Perpendicular = Direction.Rotate90();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int GetLabelRank() {
            if (Anchor == null) return 9;
            else return Anchor.GetPrefixRank();
        }

        /// <summary>
        /// Upper-cases the anchor name, drops a leading number with an optional '.', '-' or '/',
        /// and deletes a set of connector words. If the remainder starts with an ASCII letter, the
        /// result is that letter's character code; if it starts with digits, it is their value;
        /// otherwise it is 900. Examples: '12-B3' becomes 'B3' and gives 66, and '12.34' becomes
        /// '34' and gives 34.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int ParseLabelCode() {
            if (Anchor == null) return 1000;
            else
            {
                int code = 900;
                string text = Anchor.Name.ToUpper();
                text = System.Text.RegularExpressions.Regex.Replace(text, @"^\d+(\.|-|/)?", "");
                text = text.Replace("--", "").Replace("same as", "");
                text = text.Replace("THE SAME AS", "").Replace(" SAME", "");
                text = text.Replace(" DITO", "").Replace("DITTO", "");
                text = text.Replace(" OR", "").Replace("OR ", "");
                text = text.Replace("AS OF", "").Replace("FROM", "");
                // Two more phrases from the string table are deleted the same way.
                text = text.Replace(StringResources.StringTable.GetString2(56084), "").Replace(StringResources.StringTable.GetString2(56090), "");
                // A remainder starting with a space or symbol matches neither pattern and keeps
                // 900.
                System.Text.RegularExpressions.Match numberMatch = System.Text.RegularExpressions.Regex.Match(text, @"^\d+");
                System.Text.RegularExpressions.Match letterMatch = System.Text.RegularExpressions.Regex.Match(text, @"^[a-zA-Z](\.|-|/)?");
                if (letterMatch.Success)
                {
                    // Only the first byte is read, so a separator captured after the letter has no
                    // effect.
                    code = new System.Text.ASCIIEncoding().GetBytes(letterMatch.Value)[0];
                }
                if (numberMatch.Success)
                {
                    if (code != 900) return code = code + int.Parse(numberMatch.Value);
                    return int.Parse(numberMatch.Value);
                }
                return code;
            }
        }

        /// <summary>
        /// Removes a leading index (digits with surrounding spaces and any run of '.' or '-'), then
        /// parses the longest leading run of characters that are not letters or line breaks.
        /// Example: '2. 15 WALL' leaves '15 WALL', the run is '15 ' and the result is 15; 'B12' has
        /// no such run and gives 10000.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int ParseLabelNumber() {
            if (Anchor == null) return 10000;
            else
            {
                string text = Anchor.Name.ToUpper();
                text = System.Text.RegularExpressions.Regex.Replace(text, @"^(\s)*\d+(\s)*(\.|-)*(\s)*", "");
                text = text.Replace("SAME(A)", "");
                // int.Parse accepts surrounding spaces in the run but throws FormatException if
                // the run holds other symbols, e.g. '3/4'.
                System.Text.RegularExpressions.Match numberMatch = System.Text.RegularExpressions.Regex.Match(text, @"^[^a-zA-Z\r\n]+");
                if (!numberMatch.Success) return 10000;
                else return int.Parse(numberMatch.Value);
            }
        }

        /// <summary>
        /// Parses the leading digit run of the raw name, without upper-casing or trimming, so '24B'
        /// gives 24 while ' 24B' or 'B24' give 900.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int ParseLabelDigits() {
            if (Anchor == null) return 1000;
            else {
                int digits = 900;
                string text = System.Text.RegularExpressions.Regex.Match(Anchor.Name, @"^\d+").Value;
                if (text.Length > 0) digits = int.Parse(text);
                return digits;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int GetEndState() {
            return endState;
        }

        /// <summary>
        /// Intersects the wall's line with a probe along the axis that reaches 100 units past each
        /// end, then sorts the hit by its signed distance from the start. A hit before mid-length
        /// (and above -500) moves the start onto it; a hit past mid-length sets Length2 to that
        /// distance. Returns true when the touched-and-blocked test holds, either on entry or after
        /// a far-side hit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool ClipAgainstWall(SegmentModel.Segment wall) {
            if (HasAnyEndTouched() && HasAnyEndBlocked()) return true;
            else
            {
                Grand.Point2d probeStart = GetStart() - Direction * 100;
                Grand.Point2d probeEnd = GetStart() + Direction * (Length2 + 100);
                Grand.SegmentLine2d probe = new Grand.SegmentLine2d(probeStart, probeEnd);
                Grand.Linear2d wallLine = wall.GetSegmentLine();
                Grand.Point2d[] points = probe.IntersectPoint(wallLine);
                // With no intersection the beam is left unchanged.
                if (points == null || points == null && !(points.Length == 1)) return false;
                else
                {
                    // Direction times a vector is a dot product, so with Length2 = 1000 a hit at
                    // 200 is near-side and one at 1040 far-side.
                    double distance = Direction * (points[0] - GetStart());
                    if (distance < Length2 * 0.5 && distance > -500)
                    {
                        // A start already coded 1 is not moved again; otherwise the start jumps to
                        // the hit and the code goes 0 to 1, or 2 or 3 to 3.
                        if (startState == 1) return false;
                        SetStart(points[0]);
                        startState = (startState == 0 ? 1 : 3);
                        return false;
                    }
                    else
                    {
                        // The beam is cut or stretched to end at the hit, e.g. 1000 becomes 1040;
                        // this branch also records in startState: 3 returns true, 2 stays and
                        // returns false, 0 becomes 2 and 1 becomes 3.
                        if (distance > Length2 * 0.5)
                        {
                            Length2 = distance;
                            if (startState == 3) return true;
                            if (startState == 2) return false;
                            startState = (startState == 0 ? 2 : 3);
                        }
                        // A hit exactly at mid-length, or at -500 or below, changes nothing and
                        // only reaches this test.
                        if (HasAnyEndTouched() && HasAnyEndBlocked()) return true;
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as ClipAgainstWall, but against the arc's circle, using GetLine() instead of
        /// a probe and only the first intersection point. Near-side hits, allowed down to -500
        /// minus the radius, advance startState but never move the start; far-side hits set Length2
        /// as before.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool ClipAgainstCircle(ArcGeometry.ArcSegment arc) {
            if (HasAnyEndTouched() && HasAnyEndBlocked()) return true;
            else
            {
                Grand.Line2d line = GetLine();
                Grand.Circle2d circle = arc.GetCircle().Value;
                Grand.Point2d[] points = circle.IntersectPoint(line);
                if (points == null) return false;
                double distance = Direction * (points[0] - GetStart());
                if (distance < Length2 * 0.5 && distance > -500 - circle.Radius)
                {
                    if (startState == 1) return false;
                    startState = (startState == 0 ? 1 : 3);
                    return false;
                }
                else
                {
                    if (distance > Length2 * 0.5)
                    {
                        Length2 = distance;
                        if (startState == 3) return true;
                        if (startState == 2) return false;
                        startState = (startState == 0 ? 2 : 3);
                    }
                    if (HasAnyEndTouched() && HasAnyEndBlocked()) return true;
                    return false;
                }
            }
        }

        /// <summary>
        /// Takes the first text whose AttachToBeam accepts this beam and removes it from the
        /// caller's list, so later calls sharing the list no longer see it; Anchor stays as it was
        /// when no text accepts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AttachLabel(System.Collections.Generic.List<TextSnapping.TextSegment> texts) {
            for (int i = 0; i < texts.Count; i++) if (texts[i].AttachToBeam(this))
                {
                    Anchor = texts[i];
                    texts.RemoveAt(i);
                    return;
                }
        }

        /// <summary>
        /// Rejects nearly parallel walls first: for unit directions, 0.96 is the cosine of about 16
        /// degrees. Each long edge is then intersected with the wall's line, after a bounding-box
        /// overlap test with tolerance 5.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool IsWallInRange(SegmentModel.Segment wall, double maxAlignment = 0.96)
        {
            if (Math.Abs(Direction * wall.Direction) > maxAlignment) return false;
            Grand.SegmentLine2d[] edges = GetEdgeLines();
            Grand.Line2d axis = new Grand.Line2d(wall.GetSegmentLine());
            // Returns object so that null can mean no hit; the point is unboxed by the casts
            // below.
            Func<Grand.SegmentLine2d, object> findIntersection = delegate(Grand.SegmentLine2d l)
            {
                if (!BeamSettings.GeometryHelpers.BoundsOverlap(wall.GetBounds(), l.Bound(), 5))
                {
                    return null;
                }
                Grand.Line2d edgeLine = new Grand.Line2d(l);
                if (!axis.isIntersect(edgeLine))
                {
                    return null;
                }
                return axis.IntersectPoint(edgeLine);
            };
            object firstHit = findIntersection(edges[0]);
            object secondHit = findIntersection(edges[1]);
            if (firstHit == null && secondHit == null) return false;
            // When both edges meet the wall's line, the wall counts only if one of its endpoints
            // lies within 5 of either hit, that is, it ends on a beam edge rather than passing
            // through.
            if (firstHit != null && secondHit != null)
            {
                if (BeamSettings.GeometryHelpers.IsNear2d(wall.GetSegmentLine().StartPoint, (Grand.Point2d)firstHit, 5) || BeamSettings.GeometryHelpers.IsNear2d(wall.GetSegmentLine().StartPoint, (Grand.Point2d)secondHit, 5)) return true;
                if (BeamSettings.GeometryHelpers.IsNear2d(wall.GetSegmentLine().EndPoint, (Grand.Point2d)firstHit, 5) || BeamSettings.GeometryHelpers.IsNear2d(wall.GetSegmentLine().EndPoint, (Grand.Point2d)secondHit, 5)) return true;
                return false;
            }
            // When exactly one edge meets it, the hit must lie within 100 of both the wall
            // segment's bounds and that edge's bounds.
            if (secondHit != null)
            {
                if (!UtilityBeam.StaticDebugClass.IsWithinSegmentBounds(wall.GetSegmentLine(), (Grand.Point2d)secondHit, 100)) return false;
                return UtilityBeam.StaticDebugClass.IsWithinSegmentBounds(edges[1], (Grand.Point2d)secondHit, 100);
            }
            if (!UtilityBeam.StaticDebugClass.IsWithinSegmentBounds(wall.GetSegmentLine(), (Grand.Point2d)firstHit, 100)) return false;
            return UtilityBeam.StaticDebugClass.IsWithinSegmentBounds(edges[0], (Grand.Point2d)firstHit, 100);
        }

        /// <summary>
        /// Returns two new segments offset by +Width and -Width along Perpendicular, spanning start
        /// to end; e.g. Width 150 gives walls 300 apart.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal System.Collections.Generic.List<SegmentModel.Segment> CreateOffsetWalls() {
            Grand.Point2d end = GetEnd();
            System.Collections.Generic.List<SegmentModel.Segment> walls = new System.Collections.Generic.List<SegmentModel.Segment>() { new SegmentModel.Segment(GetStart() + Perpendicular * Width, end + Perpendicular * Width, true), new SegmentModel.Segment(GetStart() - Perpendicular * Width, end - Perpendicular * Width, true) };
            return walls;
        }

        /// <summary>
        /// A touch turns 2 into 3 and any other code into 1; a non-touch turns 1 into 3 and any
        /// other code into 2, so a 3 becomes 1 or 2 again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void UpdateEndState(bool touched, bool isStart) {
            if (IsFullyBlocked()) return;
            int state = (isStart ? startState : endState);
            if (touched)
            {
                if (state == 2) state = 3;
                else state = 1;
            }
            else
            {
                if (state == 1) state = 3;
                else state = 2;
            }
            if (isStart) startState = state;
            else endState = state;
        }

        /// <summary>
        /// Projects the other beam's start and end onto this axis and spans min(0, start
        /// projection) to max(Length2, end projection). Example: with Length2 1000 and the other
        /// running from -200 to 1500, the start moves back 200 and Length2 becomes 1700.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void MergeWith(Beam other) {
            Grand.Vector2d toStart = other.GetStart() - GetStart();
            Grand.Vector2d toEnd = other.GetEnd() - GetStart();
            double startDistance = Direction * toStart;
            double endDistance = Direction * toEnd;
            double newEnd = Math.Max(Length2, endDistance);
            double newStart = Math.Min(0, startDistance);
            SetStart(GetStart() + Direction * newStart);
            Length2 = newEnd - newStart;
            // The absorbed beam is collapsed to zero length, which makes OverlapsBeam report no
            // overlap with it.
            other.Length2 = 0;
            if (Anchor == null && other.Anchor != null) Anchor = other.Anchor;
            // A blocked start on the other beam carries over (0 becomes 2, 1 becomes 3); the
            // far-end code is not merged.
            if (other.startState > 1 && startState < 2)
            {
                if (startState == 1) startState = 3;
                else startState = 2;
            }
        }

        /// <summary>
        /// Joins the Content of hits with the given Status in list order, each followed by a space,
        /// so a non-empty result ends in a space.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetHitText(int status) {
            if (Hits.Count == 0) return "";
            else
            {
                String text = "";
                foreach (Annotation.Label2 hit in Hits)
                {
                    if (hit.Status == status)
                    {
                        text = text + hit.Content + " ";
                    }
                }
                return text;
            }
        }

        /// <summary>
        /// Accepts only parallel beams of nonzero length. Along Perpendicular, it reports overlap
        /// when the +Width edges or the -Width edges lie within 3.1, or the start points within 6.
        /// sign reverses the other's offsets when the directions are opposed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool OverlapsBeam(Beam other) {
            if (other.Length2 == 0) return false;
            if (!IsParallelTo(other)) return false;
            int sign = (Direction * other.Direction < 0 ? -1 : 1);
            Grand.Point2d ownEdge = GetStart() + Perpendicular * Width;
            Grand.Point2d otherEdge = other.GetStart() + Perpendicular * other.Width * sign;
            if (Math.Abs(Perpendicular * (ownEdge - otherEdge)) < 3.1) return true;
            ownEdge = GetStart() - Perpendicular * Width;
            otherEdge = other.GetStart() - Perpendicular * other.Width * sign;
            if (Math.Abs(Perpendicular * (ownEdge - otherEdge)) < 3.1) return true;
            if (Math.Abs(Perpendicular * (other.GetStart() - GetStart())) < 6) return true;
            // Otherwise a cross segment is laid at this beam's end, from Width + 3 on the positive
            // side to Width - 3 on the negative side, and the other beam's centreline and both
            // edge lines are tested against it.
            Grand.Point2d endPoint = GetEnd();
            Grand.SegmentLine2d endSegment = new Grand.SegmentLine2d(endPoint + Perpendicular * (Width + 3), endPoint - Perpendicular * (Width - 3));
            Grand.Line2d endLine = new Grand.Line2d(endSegment);
            // Builds a line through the two points and, if it misses the cross line, retries once
            // with probe.Vector replaced by probe.Vector.R(); the crossing must lie on the cross
            // segment with zero tolerance.
            Func<Grand.Point2d, Grand.Point2d, bool> testEndpoints = delegate(Grand.Point2d P3, Grand.Point2d P4)
            {
                Grand.Line2d probe = new Grand.Line2d(P3, P4);
                if (!probe.isIntersect(endLine)) probe.Vector = probe.Vector.R();
                if (!probe.isIntersect(endLine)) return false;
                Grand.Point2d crossing = endLine.IntersectPoint(probe);
                return BeamSettings.GeometryHelpers.IsOnSegment(endSegment, crossing, 0);
            };
            endPoint = other.GetEnd();
            if (testEndpoints(other.GetStart(), endPoint)) return true;
            if (testEndpoints(other.GetStart() + Perpendicular * other.Width, endPoint + Perpendicular * other.Width)) return true;
            if (testEndpoints(other.GetStart() - Perpendicular * other.Width, endPoint - Perpendicular * other.Width)) return true;
            return false;
        }

        /// <summary>
        /// Rejects a label only when both its ends project before the start or both beyond Length2.
        /// With Length2 1000, ends at 1100 and 1300 are rejected, while ends at -50 and 40 are
        /// accepted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool TryAddHit(Annotation.Label2 label) {
            Grand.Point2d first = label.Anchor;
            Grand.Point2d second = label.EndPoint;
            if (Direction * label.Direction < 0)
            {
                Grand.Point2d swap = first;
                first = second;
                second = swap;
            }
            Grand.Vector2d toFirst = first - GetStart();
            Grand.Vector2d toSecond = second - GetStart();
            double firstDistance = Direction * toFirst;
            double secondDistance = Direction * toSecond;
            if (firstDistance < 0 && secondDistance < 0) return false;
            if (firstDistance > Length2 && secondDistance > Length2) return false;
            // The stored offsets use the label's Center, and each acceptance overwrites them, so a
            // label added to several beams keeps the values for the last one.
            toFirst = label.Center - GetStart();
            label.Offset = Direction * toFirst;
            label.LateralOffset = Perpendicular * toFirst;
            Hits.Add(label);
            return true;
        }

        /// <summary>
        /// First pass over Status 0 hits: those on the positive side within 100 of the span go to
        /// outerCluster, and those on the negative side within 30% to 70% of Length2 (300 to 700
        /// for 1000) go to innerCluster. Hits with LateralOffset exactly 0 join neither.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ResolveForwardHits() {
            if (Hits.Count == 0) return;
            double lowerBound = Length2 * 0.3;
            double upperBound = Length2 * 0.7;
            Layout.LabelCluster innerCluster = new Layout.LabelCluster();
            Layout.LabelCluster outerCluster = new Layout.LabelCluster();
            for (int i = 0; i < Hits.Count; i++)
            {
                Annotation.Label2 label = Hits[i];
                if (label.Status != 0) continue;
                if (label.LateralOffset > 0)
                {
                    if (label.Offset >= -100 && label.Offset <= Length2 + 100) outerCluster.AddLabel(label);
                }
                else if (label.LateralOffset < 0)
                {
                    if (label.Offset >= lowerBound && label.Offset <= upperBound)
                    {
                        innerCluster.AddLabel(label);
                    }
                }
            }
            innerCluster.ArrangeLabels(this, true);
            outerCluster.ArrangeLabels(this, true);
            Layout.LabelCluster nearCluster = new Layout.LabelCluster();
            Layout.LabelCluster farCluster = new Layout.LabelCluster();
            double half = Length2 * 0.5;
            // The second pass reads Status again after the arrange calls and splits hits with
            // LateralOffset 0 or less at mid-length into near and far clusters.
            for (int i = 0; i < Hits.Count; i++)
            {
                Annotation.Label2 label = Hits[i];
                if (label.Status != 0 || label.LateralOffset > 0) continue;
                if (label.Offset > half)
                {
                    farCluster.AddLabel(label);
                }
                else nearCluster.AddLabel(label);
            }
            nearCluster.CanFit(this);
            farCluster.CanFit(this);
        }

        /// <summary>
        /// Mirrors ResolveForwardHits with the sides swapped and the backward flag. Because
        /// negative offsets are taken first, the else branch admits LateralOffset 0 or more to the
        /// 30% to 70% band, so centred hits take part here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ResolveBackwardHits() {
            if (Hits.Count == 0) return;
            double lowerBound = Length2 * 0.3;
            double upperBound = Length2 * 0.7;
            Layout.LabelCluster innerCluster = new Layout.LabelCluster();
            Layout.LabelCluster outerCluster = new Layout.LabelCluster();
            for (int i = 0; i < Hits.Count; i++)
            {
                Annotation.Label2 label = Hits[i];
                if (label.Status != 0) continue;
                if (label.LateralOffset < 0)
                {
                    if (label.Offset >= -100 && label.Offset <= Length2 + 100) outerCluster.AddLabel(label);
                }
                else if (label.LateralOffset > -100)
                {
                    if (label.Offset >= lowerBound && label.Offset <= upperBound)
                    {
                        innerCluster.AddLabel(label);
                    }
                }
            }
            innerCluster.ArrangeLabels(this, false);
            outerCluster.ArrangeLabels(this, false);
            Layout.LabelCluster nearCluster = new Layout.LabelCluster();
            Layout.LabelCluster farCluster = new Layout.LabelCluster();
            double half = Length2 * 0.5;
            // The second pass keeps hits with LateralOffset 0 or more.
            for (int i = 0; i < Hits.Count; i++)
            {
                Annotation.Label2 label = Hits[i];
                if (label.Status != 0 || label.LateralOffset < 0) continue;
                if (label.Offset > half)
                {
                    farCluster.AddLabel(label);
                }
                else nearCluster.AddLabel(label);
            }
            nearCluster.CanFit(this);
            farCluster.CanFit(this);
        }

        /// <summary>
        /// Copies geometry only; the copy starts with both end codes at 0, no Anchor and an empty
        /// Hits list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Beam Clone() {
            Beam copy = new Beam();
            copy.Width = Width;
            copy.Direction = Direction;
            copy.Perpendicular = Perpendicular;
            copy.SetStart(GetStart());
            copy.Length2 = Length2;
            return copy;
        }

        /// <summary>
        /// Index 0 is the +Width edge, index 1 the -Width edge and index 2 the centreline, each
        /// lengthened by extension at both ends, e.g. extension 50 on Length2 1000 gives 1100-long
        /// segments; IsWallInRange relies on this order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Grand.SegmentLine2d[] GetEdgeLines(double extension = 0) {
            Grand.Point2d start = GetStart() - Direction * extension;
            Grand.Point2d end = GetEnd() + Direction * extension;
            return new Grand.SegmentLine2d[] { new Grand.SegmentLine2d(start + Perpendicular * Width, end + Perpendicular * Width), new Grand.SegmentLine2d(start - Perpendicular * Width, end - Perpendicular * Width), new Grand.SegmentLine2d(start, end) };
        }
    }
}
