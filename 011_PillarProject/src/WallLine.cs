/*
 * WallLine is a directed 2D segment that derives wall geometry from where stick outlines cross it
 * and from parallel edges nearby in the drawing. Callers pass stick entities, whose Shape.mLines
 * segments are intersected with the infinite line through Start and End. They also pass drawing
 * entities, whose polyline edges and segments are searched near a probe point for two parallel
 * edges of the same color and layer spaced the given width apart. GetInters returns that edge pair
 * trimmed to the outermost crossings, GetInters2 and GetWallInters project crossings onto the
 * centre line between the pair and return typed points, and GetExtendLine measures how far sticks
 * reach past the ends. Most helpers treat Normal as the unit vector from Start toward End.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Snow;
using System.Drawing;
using Grand;

namespace PillarProject
{
    class WallLine
    {
        internal Point2d Start;
        internal Point2d End;
        /// <summary>
        /// Treated as the unit direction of Start→End: Length and every projection take dot
        /// products with it, and its Rotate90 gives the perpendicular used to measure wall widths.
        /// </summary>
        internal Vector2d Normal;
        List<StickEntity> Sticks;

        /// <summary>
        /// Set only for lines built from drawing entities in FindNearestParallelLine; IsParallel
        /// requires equal color and layer before two lines can pair up as a wall.
        /// </summary>
        internal Color mColor;
        internal string mLayer;

        /// <summary>
        /// Scalar projection of End−Start onto the direction, so it is the segment length and the
        /// upper position bound used by GetPointsInLine and GetMidLine.
        /// </summary>
        internal double Length { get { return (End - Start) * Normal; } }

        internal WallLine(Point2d st, Point2d ed)
        {
            Sticks = new List<StickEntity>();
            this.Start = st;
            this.End = ed;
            // Computed once here, so moving Start or End afterwards leaves the direction
            // unchanged; build a new WallLine instead.
            this.Normal = (ed - st).Normal();
        }

        /// <summary>
        /// Returns the two drawing edges bounding the wall crossed by this line, trimmed to the
        /// span of the outermost stick crossings and pointing the same way, or null. The begin and
        /// end sticks are appended to sts whenever at least two crossings exist, even if null is
        /// returned later.
        /// </summary>
        internal WallLine[] GetInters(List<StickEntity> ents, List<Entity> dwgEnts, int width, List<StickEntity> sts)
        {
            Line2d line = new Line2d(Start, End);
            var points = new List<PointWithStick>();

            for (int i = 0; i < ents.Count; i++)
            {
                var segs = ents[i].Shape.mLines;
                foreach (var ds in segs)
                {
                    // Each hit keeps the crossing point, the stick, this line's endpoints and the
                    // crossed stick segment's endpoints; the segment endpoints feed the fallback
                    // below.
                    var inters = ds.GetInters(line);

                    if (inters.Count > 0)
                    {
                        points.AddRange(inters.Select(p => new PointWithStick(p.mPoint, ents[i],
                            Start, End, p.Start, p.End)).ToArray());
                    }
                }
            }

            // Fewer than two crossings cannot give a begin and an end, so no wall is derived.
            if (points.Count < 2) return null;
            // The first element after sorting by StDis becomes the begin crossing, and after
            // re-sorting by EdDis the end crossing; both may come from one stick, which is then
            // added to sts twice.
            points.Sort((a, b) => a.StDis.CompareTo(b.StDis));

            PointWithStick begPoint = points[0];

            points.Sort((a, b) => a.EdDis.CompareTo(b.EdDis));

            PointWithStick endPoint = points[0];

            sts.Add(begPoint.mEnt);
            sts.Add(endPoint.mEnt);

            // The edge search is centred between the two chosen crossings, not at this line's own
            // midpoint as in GetWallInters.
            Point2d midPoint = new SegmentLine2d(begPoint.mPoint, endPoint.mPoint).MidPoint;

            var parallLines = FindNearestParallelLine(midPoint, dwgEnts, width);

            bool isValid = true;

            //hack添加对wallline之间距离的判断，如果距离小于50或多于2000则判断为错误，重新获取wallline
            if (parallLines != null && parallLines[0] != null && parallLines[1] != null)
            {
                //添加对wall元素平行的判断
                if (Math.Abs(parallLines[0].Normal * parallLines[1].Normal) < 0.999)
                {
                    isValid = false;
                }
                // Measured between the two edges' start points across this line's direction; with
                // this line along x, starts at (0,0) and (30,240) give 240, which passes the
                // 50–2000 range.
                double wall_wid = Math.Abs((parallLines[0].Start - parallLines[1].Start) * Normal.Rotate90());
                if (wall_wid < 50 || wall_wid > 2000)
                {
                    isValid = false;
                }
                // The pair is trimmed even when already marked invalid; in that case the trimmed
                // lines are discarded below.
                var crossNormal = parallLines[0].Normal.Rotate90();
                // Cut lines perpendicular to the first edge pass through the begin and end
                // crossings; intersecting them with each edge's infinite line gives new endpoints,
                // so both edges span exactly from begin crossing to end crossing.
                Line2d begLine = new Line2d(crossNormal, begPoint.mPoint);
                Line2d endLine = new Line2d(crossNormal, endPoint.mPoint);
                Line2d wallLine0 = new Line2d(parallLines[0].Start, parallLines[0].End);
                Line2d wallLine1 = new Line2d(parallLines[1].Start, parallLines[1].End);
                Point2d cutStart = begLine.IntersectPoint(wallLine0);
                Point2d cutEnd = endLine.IntersectPoint(wallLine0);
                parallLines[0] = new WallLine(cutStart, cutEnd);
                cutStart = begLine.IntersectPoint(wallLine1);
                cutEnd = endLine.IntersectPoint(wallLine1);
                parallLines[1] = new WallLine(cutStart, cutEnd);
            }
            // This branch runs only when a pair was found and rejected; when
            // FindNearestParallelLine returns null, isValid stays true and the null check below
            // returns null.
            if (!isValid)
            {
                parallLines = null;
                // The fallback uses the stick segments crossed at the begin and end points: if
                // they run the same or opposite way and their lengths (each segment dotted with
                // its own direction) differ by less than 10, the lines joining their start points
                // and their end points become the wall edges.
                var normal_wall = (begPoint.edPoint - begPoint.stPoint).Normal();
                var normal_stick = (endPoint.edPoint - endPoint.stPoint).Normal();
                var dot_wall = (begPoint.edPoint - begPoint.stPoint) * normal_wall;
                var dot_stick = (endPoint.edPoint - endPoint.stPoint) * normal_stick;
                if (System.Math.Abs(normal_wall * normal_stick) > 0.999 && System.Math.Abs(dot_wall - dot_stick) < 10)
                {
                    parallLines = new WallLine[2];
                    parallLines[0] = new WallLine(begPoint.stPoint, endPoint.stPoint);
                    parallLines[1] = new WallLine(begPoint.edPoint, endPoint.edPoint);
                }
            }
            if (parallLines == null || parallLines[0] == null || parallLines[1] == null)
                return null;

            // A negative dot product means the edges run opposite ways; the second is reversed so
            // GetMidLine and callers see matching directions.
            if (parallLines[0].Normal * parallLines[1].Normal < 0)
                parallLines[1] = new WallLine(parallLines[1].End, parallLines[1].Start);
            return parallLines;
        }

        /// <summary>
        /// Keeps points whose projection passes IsInSegment (10-unit tolerance), then appends the
        /// others only if StDis or EdDis is under 200, so the result is not ordered along the line.
        /// </summary>
        private List<PointWithStick> GetUsefullPoints(List<PointWithStick> points)
        {
            List<PointWithStick> pList = new List<PointWithStick>();
            List<PointWithStick> temp = new List<PointWithStick>();

            for (int i = 0; i < points.Count; i++)
            {
                Point2d result = new Point2d();
                if (TouYingInSegment(points[i].mPoint, out result))
                {
                    pList.Add(points[i]);
                }
                else
                    temp.Add(points[i]);
            }
            for (int i = 0; i < temp.Count; i++)
            {
                if (temp[i].StDis < 200 || temp[i].EdDis < 200)
                    pList.Add(temp[i]);
            }
            return pList;
        }

        /// <summary>
        /// Same crossing search as GetInters, but sticks with null or empty mLines are skipped;
        /// every hit is returned unsorted, possibly several per stick.
        /// </summary>
        private List<PointWithStick> GetStickIntersWithWallLine(List<StickEntity> ents)
        {
            Line2d line = new Line2d(Start, End);
            List<PointWithStick> points = new List<PointWithStick>();

            for (int i = 0; i < ents.Count; i++)
            {
                var segLines = ents[i].Shape.mLines;
                if (segLines == null || segLines.Length == 0) continue;
                for (int j = 0; j < segLines.Length; j++)
                {
                    var inters = segLines[j].GetInters(line);

                    if (inters.Count > 0)
                    {
                        points.AddRange(inters.Select(p => new PointWithStick(p.mPoint, ents[i],
                            Start, End, p.Start, p.End)).ToArray());
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// A null pair passes through as null; otherwise lines[0] is the instance, which GetMidLine
        /// needs because it reads that instance's Normal for the width.
        /// </summary>
        private WallLine GetMidLineFromLines(WallLine[] wallLines)
        {
            if (wallLines == null) return null;
            return wallLines[0].GetMidLine(wallLines);
        }

        /// <summary>
        /// The dot product gives the signed distance of pt along the direction from Start, scaled
        /// back onto the direction; with Start (0,0) along x, pt (30,40) maps to (30,0).
        /// </summary>
        private Point2d GetProjectionPoint(Point2d pt)
        {
            return Start + Normal * (pt - Start) * Normal;
        }

        private PointWithStick GetStartPoints(List<PointWithStick> points)
        {
            PointWithStick stPoints = null;
            points.Sort((a, b) => a.StDis.CompareTo(b.StDis));

            // Sorts the caller's list in place; an empty list gives null. Only a crossing within 20
            // of Start counts as the start point.
            if (points.Count > 0 && points[0].StDis < 20)
                stPoints = points[0];
            return stPoints;
        }

        /// <summary>
        /// Mirror of GetStartPoints keyed on EdDis; it re-sorts the same list, so after both calls
        /// in GetWallInters the caller's list is ordered by EdDis.
        /// </summary>
        private PointWithStick GetEndPoints(List<PointWithStick> points)
        {
            PointWithStick edPoints = null;
            points.Sort((a, b) => a.EdDis.CompareTo(b.EdDis));
            if (points.Count > 0 && points[0].EdDis < 20)
                edPoints = points[0];
            return edPoints;
        }

        /// <summary>
        /// Called on the centre line, so each crossing is projected onto it and stored as a
        /// BoardPoint with the crossed stick segment and the stick.
        /// </summary>
        private void AddPointToList(List<WPoint> wps, IList<PointWithStick> pts)
        {
            for (int i = 0; i < pts.Count; i++)
            {
                Point2d pt = GetProjectionPoint(pts[i].mPoint);
                WPoint wp = new WPoint(pt, (int)SnapWallPointType.BoardPoint, pts[i].stPoint, pts[i].edPoint, pts[i].mEnt);
                wps.Add(wp);
            }
        }

        /// <summary>
        /// A missing boundary crossing becomes a Plane point at the projection of pt (this line's
        /// Start or End in GetWallInters); a found one becomes a BoardPoint as in the list
        /// overload.
        /// </summary>
        private void AddPointToList(List<WPoint> wps, PointWithStick point, Point2d pt)
        {
            if (point == null)
            {
                Point2d cpt = GetProjectionPoint(pt);
                WPoint wp = new WPoint(cpt, (int)SnapWallPointType.Plane);
                wps.Add(wp);
                return;
            }
            Point2d pt1 = GetProjectionPoint(point.mPoint);
            WPoint wp1 = new WPoint(pt1, (int)SnapWallPointType.BoardPoint, point.stPoint, point.edPoint, point.mEnt);
            wps.Add(wp1);
        }

        /// <summary>
        /// Keeps crossings strictly between the start and end crossings with a 5-unit margin,
        /// sorted by position along the line. Example: Length 1000, a start crossing at 10 and no
        /// end crossing give the open range (15, 995), so the start crossing itself and anything
        /// past End are dropped.
        /// </summary>
        private List<PointWithStick> GetPointsInLine(PointWithStick stPoint, PointWithStick edPoint, List<PointWithStick> points)
        {
            double stDis = 0;
            if (stPoint != null) stDis = (stPoint.mPoint - Start) * Normal;
            double edDis = Length;
            if (edPoint != null) edDis = (edPoint.mPoint - Start) * Normal;
            List<PointWithStick> pList = new List<PointWithStick>();
            for (int i = 0; i < points.Count; i++)
            {
                double dis = (points[i].mPoint - Start) * Normal;
                if (dis > stDis + 5 && dis < edDis - 5)
                    pList.Add(points[i]);
            }
            pList.Sort((a, b) => ((a.mPoint - Start) * Normal).CompareTo((b.mPoint - Start) * Normal));
            return pList;
        }

        /// <summary>
        /// Takes the first non-null source in the order start, end, first middle point; null when
        /// all are absent, leaving the fallback to the caller.
        /// </summary>
        private WallLine GetLineFromPoints(PointWithStick stPoint, PointWithStick edPoint, List<PointWithStick> pts)
        {
            WallLine wl = null;
            if (stPoint != null) wl = stPoint.GetWallLine();
            else if (edPoint != null) wl = edPoint.GetWallLine();
            else if (pts.Count > 0) wl = pts[0].GetWallLine();
            return wl;
        }

        /// <summary>
        /// Builds this line's snap points in order (start, middle crossings, end), each projected
        /// onto the centre line of the nearest wall edge pair. Unlike GetInters, the search is
        /// centred on this line's own midpoint and no 50–2000 width check is applied.
        /// </summary>
        internal List<WPoint> GetWallInters(List<StickEntity> ents, List<Entity> dwgEnts, int width)
        {
            Point2d midPoint = new SegmentLine2d(Start, End).MidPoint;

            WallLine[] wallLines = FindNearestParallelLine(midPoint, dwgEnts, width);

            var points = GetStickIntersWithWallLine(ents);

            WallLine mLine = GetMidLineFromLines(wallLines);

            // Both helpers sort points in place; GetPointsInLine sorts its own copy, so the order
            // left behind does not matter here.
            PointWithStick stPt = GetStartPoints(points);
            PointWithStick edPt = GetEndPoints(points);

            var pList = GetPointsInLine(stPt, edPt, points);

            // With no edge pair found, the line comes from stPt, else edPt, else the first middle
            // point, else this line itself.
            if (mLine == null)
            {
                mLine = GetLineFromPoints(stPt, edPt, pList) ?? this;
            }
            // Adding start, then sorted middles, then end keeps the list in increasing position
            // along the line.
            List<WPoint> wps = new List<WPoint>();
            mLine.AddPointToList(wps, stPt, Start);
            mLine.AddPointToList(wps, pList);
            mLine.AddPointToList(wps, edPt, End);
            return wps;
        }

        /// <summary>
        /// Follows GetInters through the validity checks but does not trim the pair; it builds the
        /// centre line instead and turns all crossings into WallPoint pairs. Returns null on fewer
        /// than two crossings or no usable pair, and appends the begin and end sticks to sts as
        /// GetInters does.
        /// </summary>
        internal List<WallPoint> GetInters2(List<StickEntity> ents, List<Entity> dwgEnts, int width, List<StickEntity> sts)
        {
            Line2d line = new Line2d(Start, End);
            var points = new List<PointWithStick>();

            for (int i = 0; i < ents.Count; i++)
            {
                var segLines = ents[i].Shape.mLines;
                if (segLines == null || segLines.Length == 0) continue;
                for (int j = 0; j < segLines.Length; j++)
                {
                    var inters = segLines[j].GetInters(line);

                    if (inters.Count > 0)
                    {
                        points.AddRange(inters.Select(p => new PointWithStick(p.mPoint, ents[i],
                            Start, End, p.Start, p.End)).ToArray());
                    }
                }
            }

            if (points.Count < 2) return null;
            points.Sort((a, b) => a.StDis.CompareTo(b.StDis));

            PointWithStick begPoint = points[0];

            points.Sort((a, b) => a.EdDis.CompareTo(b.EdDis));

            PointWithStick endPoint = points[0];

            sts.Add(begPoint.mEnt);
            sts.Add(endPoint.mEnt);

            Point2d midPoint = new SegmentLine2d(begPoint.mPoint, endPoint.mPoint).MidPoint;

            var parallLines = FindNearestParallelLine(midPoint, dwgEnts, width);

            bool isValid = true;

            //hack添加对wallline之间距离的判断，如果距离小于50或多于2000则判断为错误，重新获取wallline
            if (parallLines != null && parallLines[0] != null && parallLines[1] != null)
            {
                //添加对wall元素平行的判断
                if (System.Math.Abs(parallLines[0].Normal * parallLines[1].Normal) < 0.999)
                {
                    isValid = false;
                }
                double wall_wid = Math.Abs((parallLines[0].Start - parallLines[1].Start) * Normal.Rotate90());
                if (wall_wid < 50 || wall_wid > 2000)
                {
                    isValid = false;
                }
            }
            if (!isValid)
            {
                parallLines = null;
                var normal_wall = (begPoint.edPoint - begPoint.stPoint).Normal();
                var normal_stick = (endPoint.edPoint - endPoint.stPoint).Normal();
                var dot_wall = (begPoint.edPoint - begPoint.stPoint) * normal_wall;
                var dot_stick = (endPoint.edPoint - endPoint.stPoint) * normal_stick;
                if (System.Math.Abs(normal_wall * normal_stick) > 0.999 && System.Math.Abs(dot_wall - dot_stick) < 10)
                {
                    parallLines = new WallLine[2];
                    parallLines[0] = new WallLine(begPoint.stPoint, endPoint.stPoint);
                    parallLines[1] = new WallLine(begPoint.edPoint, endPoint.edPoint);
                }
            }
            if (parallLines == null || parallLines[0] == null || parallLines[1] == null)
                return null;

            if (parallLines[0].Normal * parallLines[1].Normal < 0)
                parallLines[1] = new WallLine(parallLines[1].End, parallLines[1].Start);

            // The centre line spans the union of both edges, since GetMidLine takes the extreme
            // positions of all four endpoints.
            var midLine = parallLines[0].GetMidLine(parallLines);
            return GetWallPoints(midLine, points);
        }

        /// <summary>
        /// 判断两个点几乎重合
        /// </summary>
        /// <param name="p1">点1</param>
        /// <param name="p2">点2</param>
        /// <returns>布尔值</returns>
        private bool PointEqual(Point2d p1, Point2d p2)
        {
            // The tolerance is 1 unit per axis, a square around p1 rather than a circle.
            return Math.Abs(p1.X - p2.X) < 1 && Math.Abs(p1.Y - p2.Y) < 1;
        }

        /// <summary>
        /// Projects crossings onto the centre line and emits them with alternating WallPoint types,
        /// 1 at even and 2 at odd positions, so consecutive points form pairs. An odd count yields
        /// an empty list. At least two points are needed, which GetInters2 guarantees.
        /// </summary>
        private List<WallPoint> GetWallPoints(WallLine midLine, List<PointWithStick> points)
        {
            List<Point2d> allPoints = new List<Point2d>();

            // With exactly four crossings they are taken in StDis order; the bool from
            // TouYingInSegment is ignored, so projections outside the segment are kept.
            if (points.Count == 4)
            {
                //原本顺序的问题，其中两段应该是对应连接的， 我们具有了用正确的顺序加入点列表 hack
                points.Sort((a, b) => a.StDis.CompareTo(b.StDis));
                for (int i = 0; i < points.Count; i++)
                {
                    Point2d tp;
                    midLine.TouYingInSegment(points[i].mPoint, out tp);
                    allPoints.Add(tp);
                }
            }
            else
            {
                points.Sort((a, b) => a.StDis.CompareTo(b.StDis));
                // The two lowest-StDis crossings form the first pair and the two lowest-EdDis
                // crossings the last pair; with only two crossings both pairs are the same two
                // projections, so each appears twice.
                Point2d stP1 = midLine.GetTouYingPoint(points[0].mPoint);
                Point2d edP1 = midLine.GetTouYingPoint(points[1].mPoint);

                points.Sort((a, b) => a.EdDis.CompareTo(b.EdDis));
                Point2d stP2 = midLine.GetTouYingPoint(points[0].mPoint);
                Point2d edP2 = midLine.GetTouYingPoint(points[1].mPoint);

                // normal runs from the first pair toward the last pair and len is their distance;
                // each pair is written in increasing order along normal.
                var normal = (stP2 - stP1).Normal();
                var len = (stP2 - stP1) * normal;

                if ((edP1 - stP1) * normal > 0)
                {
                    allPoints.Add(stP1);
                    allPoints.Add(edP1);
                }
                else
                {
                    allPoints.Add(edP1);
                    allPoints.Add(stP1);
                }

                var tempPoints = new List<Tuple<Point2d, double>>();

                for (int i = 0; i < points.Count; i++)
                {
                    Point2d ppt = midLine.GetTouYingPoint(points[i].mPoint);

                    // An inner crossing is skipped when within 1 unit of any pair point or when
                    // its position from stP1 lies outside 0..len; the rest are sorted by that
                    // position so they fall between the two pairs.
                    if (PointEqual(ppt, stP1) || PointEqual(ppt, edP1) || PointEqual(ppt, stP2) || PointEqual(ppt, edP2))
                        continue;
                    var len1 = (ppt - stP1) * normal;
                    if (len1 < 0 || len1 > len)
                        continue;
                    tempPoints.Add(new Tuple<Point2d, double>(ppt, len1));
                }
                tempPoints.Sort((a,b)=>a.Item2.CompareTo(b.Item2));

                allPoints.AddRange(tempPoints.Select(p => p.Item1).ToArray());
                if ((edP2 - stP2) * normal > 0)
                {
                    allPoints.Add(stP2);
                    allPoints.Add(edP2);
                }
                else
                {
                    allPoints.Add(edP2);
                    allPoints.Add(stP2);
                }
            }
            List<WallPoint> wps = new List<WallPoint>();

            if (allPoints.Count % 2 == 0)
            {
                for (int i = 0; i < allPoints.Count; i++)
                {
                    int otherType = 2;
                    if (i % 2 == 0) otherType = 1;
                    WallPoint wp = new WallPoint(new PolyPoint(allPoints[i]), otherType);
                    wps.Add(wp);
                }
            }
            return wps;
        }

        /// <summary>
        /// The first two checks test only the along-line offset from Start or End (under 10), so a
        /// point far off the line but level with an end passes. The third accepts points inside or
        /// on the circle whose diameter is the segment, which for points on the line means between
        /// the ends.
        /// </summary>
        private bool IsInSegment(Point2d pInter)
        {
            if (Math.Abs((pInter - Start) * Normal) < 10)
                return true;
            if (Math.Abs((pInter - End) * Normal) < 10)
                return true;
            if ((pInter - Start) * (pInter - End) <= 0)
                return true;
            return false;
        }

        /// <summary>
        /// pTou receives the projection even when the test fails.
        /// </summary>
        private bool TouYingInSegment(Point2d pt, out Point2d pTou)
        {
            pTou = Start + (pt - Start) * Normal * Normal;
            return IsInSegment(pTou);
        }

        private Point2d GetTouYingPoint(Point2d pt)
        {
            return Start + (pt - Start) * Normal * Normal;
        }

        /// <summary>
        /// Casts a probe line through pt perpendicular to this line and collects every drawing edge
        /// it crosses within 2×width of pt. It returns the first same-group pair spaced width
        /// apart, or null. Polylines are treated as closed.
        /// </summary>
        private WallLine[] FindNearestParallelLine(Point2d pt, List<Entity> ents, int width)
        {
            //获取附近的线
            var wLines = new List<WallLine>();

            Line2d line = new Line2d(Normal.Rotate90(), pt);
            for (int i = 0; i < ents.Count; i++)
            {
                if (ents[i] is Snow.IPolyline2D)
                {
                    Snow.IPolyline2D pls = (ents[i] as Snow.IPolyline2D);
                    for (int j = 0; j < pls.Count; j++)
                    {
                        // jj wraps to 0 at the last vertex, so a three-vertex polyline yields
                        // edges 0–1, 1–2 and 2–0.
                        int jj = j == pls.Count - 1 ? 0 : j + 1;
                        if (SelectLine(pt, line, pls[j], pls[jj], width))
                        {
                            WallLine wl = new WallLine(pls[j], pls[jj]);
                            wl.mColor = ents[i].Color;
                            wl.mLayer = ents[i].Layer;
                            wLines.Add(wl);
                        }
                    }
                }
                else if (ents[i] is Snow.ISegment2D)
                {
                    Snow.ISegment2D seg = (ents[i] as Snow.ISegment2D);
                    if (SelectLine(pt, line, seg.Start, seg.End, width))
                    {
                        WallLine wl = new WallLine(seg.Start, seg.End);
                        wl.mColor = ents[i].Color;
                        wl.mLayer = ents[i].Layer;
                        wLines.Add(wl);
                    }
                }
            }
            return GetParallelLine(wLines, width);
        }

        /// <summary>
        /// Rejects edges nearly parallel to the probe (absolute dot of the two line vectors above
        /// 0.999), edges whose crossing lies outside the edge, and crossings 2×width or farther
        /// from pt; with width 200, a crossing 399 away passes and one at 400 does not.
        /// </summary>
        private bool SelectLine(Point2d pt, Line2d line, Point2d p1, Point2d p2, int width)
        {
            Line2d l = new Line2d(p1, p2);

            if (Math.Abs(line.Vector * l.Vector) > 0.999) return false;

            Point2d ppt = line.IntersectPoint(l);
            // ppt lies on the edge's line, so a positive product means it is beyond an endpoint;
            // landing exactly on an endpoint still counts.
            if ((ppt - p1) * (ppt - p2) > 0) return false;

            var mlen = (ppt - pt).Length();

            var dLen = width * 2;

            if (mlen < dLen)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each pass takes the first remaining line, gathers every line IsParallel with it, and
        /// tests that group for a width-spaced pair; the rest go to the next pass. A pass removes
        /// at least the first line, so the loop ends. Group membership is tested against the first
        /// line only.
        /// </summary>
        private WallLine[] GetParallelLine(List<WallLine> lines, int width)
        {
            while (lines.Count > 0)
            {
                var list1 = new List<WallLine>();
                var list2 = new List<WallLine>();
                WallLine firstLine = null;
                for (int i = 0; i < lines.Count; i++)
                {
                    firstLine = lines[i];
                    list1.Add(lines[i]);
                    break;
                }
                for (int i = 1; i < lines.Count; i++)
                {
                    if (firstLine.IsParallel(lines[i]))
                    {
                        list1.Add(lines[i]);
                    }
                    else list2.Add(lines[i]);
                }
                lines = list2;
                var wallLines = GetLinesEqualWidth(list1, width);
                if (wallLines != null) return wallLines;
            }
            return null;
        }

        /// <summary>
        /// Returns the first index-ordered pair whose spacing, measured between start points across
        /// lines[i]'s direction, is within 5 of width; width 200 accepts 197 or 204.9 and rejects
        /// 205.
        /// </summary>
        private WallLine[] GetLinesEqualWidth(List<WallLine> lines, int width)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                for (int j = i + 1; j < lines.Count; j++)
                {
                    var dis = Math.Abs((lines[i].Start - lines[j].Start) * lines[i].Normal.Rotate90());
                    if (Math.Abs(dis - width) < 5)
                    {
                        return new WallLine[] { lines[i], lines[j] };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Opposite directions count as parallel because the dot product is taken in absolute
        /// value; color and layer must also be equal.
        /// </summary>
        private bool IsParallel(WallLine line)
        {
            return Math.Abs(this.Normal * line.Normal) > 0.999 && this.mColor == line.mColor && this.mLayer == line.mLayer;
        }

        /// <summary>
        /// Tracks the two drawing edges whose crossings with the perpendicular probe lie nearest
        /// pt, with no width limit; slots stay null when fewer edges cross.
        /// </summary>
        private WallLine[] FindNearestParallelLine2(Point2d pt, List<Entity> ents, int width)
        {
            //获取附近的线
            double[] minDis = new double[] { double.MaxValue, double.MaxValue };

            WallLine[] segs = new WallLine[2];

            Line2d line = new Line2d(Normal.Rotate90(), pt);
            for (int i = 0; i < ents.Count; i++)
            {
                if (ents[i] is Snow.IPolyline2D)
                {
                    Snow.IPolyline2D pls = (ents[i] as Snow.IPolyline2D);
                    for (int j = 0; j < pls.Count; j++)
                    {
                        int jj = j == pls.Count - 1 ? 0 : j + 1;
                        FineLine(pt, line, pls[j], pls[jj], width, ref minDis, ref segs);
                    }
                }
                else if (ents[i] is Snow.ISegment2D)
                {
                    Snow.ISegment2D seg = (ents[i] as Snow.ISegment2D);
                    FineLine(pt, line, seg.Start, seg.End, width, ref minDis, ref segs);
                }
            }
            return segs;
        }

        /// <summary>
        /// A crossing closer than the current best moves a copy of the best line into the second
        /// slot and takes the first; otherwise one between the two recorded distances replaces the
        /// second slot.
        /// </summary>
        private void FineLine(Point2d pt, Line2d line, Point2d p1, Point2d p2, int width, ref double[] minDis, ref WallLine[] segs)
        {
            Line2d l = new Line2d(p1, p2);

            if (Math.Abs(line.Vector * l.Vector) > 0.999) return;

            Point2d ppt = line.IntersectPoint(l);
            if ((ppt - p1) * (ppt - p2) > 0) return;

            var mlen = (ppt - pt).Length();
            if (mlen < minDis[0])
            {
                minDis[0] = mlen;
                if (segs[0] != null) segs[1] = new WallLine(segs[0].Start, segs[0].End);
                segs[0] = new WallLine(p1, p2);
            }
            else if (mlen >= minDis[0] && mlen < minDis[1])
            {
                minDis[1] = mlen;
                segs[1] = new WallLine(p1, p2);
            }
        }

        /// <summary>
        /// Builds the centre line of an edge pair that runs the same way, with this instance being
        /// lines[0]. Endpoints are the extreme positions of all four edge endpoints along lines[0],
        /// shifted halfway toward lines[1]. Example: (0,0)–(1000,0) and (−100,200)–(900,200) give
        /// positions 0, 1000, −100 and 900, width 200, and a centre line (−100,100)–(1000,100).
        /// </summary>
        internal WallLine GetMidLine(WallLine[] lines)
        {
            double[] dis = new double[4];
            dis[0] = 0;
            dis[1] = lines[0].Length;
            dis[2] = (lines[1].Start - lines[0].Start) * lines[0].Normal;
            dis[3] = (lines[1].End - lines[0].Start) * lines[0].Normal;
            Array.Sort(dis);

            var stPoint = lines[0].Start + dis[0] * lines[0].Normal;
            var edPoint = lines[0].Start + dis[3] * lines[0].Normal;
            var width = Math.Abs((lines[1].Start - lines[0].Start) * Normal.Rotate90());
            var normal2 = lines[0].Normal.Rotate90();
            // Flipping when the perpendicular points away from lines[1] makes the offset move
            // toward the second edge whichever way Rotate90 turns.
            if ((normal2 * (lines[1].Start - lines[0].Start)) < 0) normal2 = -normal2;

            var ptP1 = stPoint + normal2 * width * 0.5;
            var ptP2 = edPoint + normal2 * width * 0.5;

            return new WallLine(ptP1, ptP2);
        }

        /// <summary>
        /// For each stick with at least two crossings on the infinite line, keeps those IsInSegment
        /// accepts and gathers them into points; sticks with null or empty mLines are skipped.
        /// </summary>
        internal void GetAllPoints(List<StickEntity> ents)
        {
            Line2d line = new Line2d(this.Start, this.End);
            List<Point2d> points = new List<Point2d>();
            for (int i = 0; i < ents.Count; i++)
            {
                var segs = ents[i].Shape.mLines;
                if (segs == null || segs.Length == 0) continue;
                List<Point2d> pts = new List<Point2d>();
                for (int j = 0; j < segs.Length; j++)
                {
                    var inters = segs[j].GetInters(line);  //外部线没有交点

                    if (inters.Count > 0)
                    {
                        pts.AddRange(inters.Select(p => p.mPoint).ToArray());
                    }
                }
                if (pts.Count > 1)
                {
                    List<Point2d> temPts = new List<Point2d>();
                    for (int j = 0; j < pts.Count; j++)
                    {
                        if (IsInSegment(pts[j])) temPts.Add(pts[j]);
                    }
                    pts = temPts;
                    points.AddRange(pts);
                }
            }
        }

        /// <summary>
        /// Returns how far sticks reach past this line's ends: element 0 past Start (measured
        /// backward), element 1 past End. A stick with two or more crossings touches an end when
        /// one crossing lies within 1 unit of it, and then the largest signed distance beyond that
        /// end among its crossings is taken. Later sticks overwrite earlier values, and 0 stays
        /// when none touch.
        /// </summary>
        internal double[] GetExtendLine(List<StickEntity> ents)
        {
            Line2d line = new Line2d(this.Start, this.End);
            double ds = 0, de = 0;
            for (int i = 0; i < ents.Count; i++)
            {
                var segs = ents[i].Shape.mLines;
                List<Point2d> pts = new List<Point2d>();
                for (int j = 0; j < segs.Length; j++)
                {
                    var inters = segs[j].GetInters(line);  //外部线没有交点

                    if (inters.Count > 0)
                    {
                        pts.AddRange(inters.Select(p => p.mPoint).ToArray());
                    }
                }
                if (pts.Count > 1)
                {
                    //点按照离起点距离排序
                    //由终点外侧必在起点内侧，确定起点和终点
                    var backNormal = -Normal;
                    // Example: Start (0,0), End (1000,0), a stick crossing at x=0 and x=−300 gives
                    // backward distances 0 and 300, so ds becomes 300; crossings at x=0 and x=200
                    // give 0 and −200, so ds is 0.
                    var lisd_out_begin = pts.Select(p => (p - End) * Normal).ToList();
                    var lisd_in_begin = pts.Select(p => ((p - Start) * backNormal)).ToList();

                    // Sorting by absolute value puts the crossing nearest the end first for the
                    // touch test; the second, signed sort puts the farthest one beyond it last.
                    lisd_in_begin.Sort((a, b) => System.Math.Abs(a).CompareTo(System.Math.Abs(b)));
                    if (Math.Abs(lisd_in_begin[0]) < 1)
                    {
                        lisd_in_begin.Sort((a, b) => a.CompareTo(b));
                        ds = lisd_in_begin[lisd_in_begin.Count - 1];
                    }
                    lisd_out_begin.Sort((a, b) => System.Math.Abs(a).CompareTo(System.Math.Abs(b)));
                    if (Math.Abs(lisd_out_begin[0]) < 1)
                    {
                        lisd_out_begin.Sort((a, b) => a.CompareTo(b));
                        de = lisd_out_begin[lisd_out_begin.Count - 1];
                    }

                }
            }
            return new double[] { ds, de };
        }
    }
}
