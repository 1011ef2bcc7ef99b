/*
 * Keeps a 3D polyline of GangJinPoint values whose plan (XY) position drives every edit, while Z
 * is carried along by linear interpolation along each segment. A line is built either by merging
 * the two-point segments of several areas and sorting them along a direction, or from a ready
 * point list with optional end models. It is then reshaped by trimming at a point, splitting at a
 * 2D line, or stretching either end, and each end keeps a move vector, a connection index and a
 * state that these edits update. Trimming and splitting assume the points already run in order
 * from the first point to the last.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Linq;
using UtilityBeam;
using BeamSettings;

namespace Profile.Polyline
{
    /// <summary>
    /// Most members index Points directly, so Points must be non-null before they are called; only
    /// IsTooShort, the extend methods, AddPoint and SortByDirection check for null.
    /// </summary>
    internal class ProfileLine
    {
        #region 属性
        /// <summary>
        /// 轴线
        /// </summary>
        internal GangJinPoint[] Points;
        /// <summary>
        /// 起始端向外延长的方向
        /// </summary>
        internal Grand.Vector3d StartMove;
        /// <summary>
        /// 终止端向外延长的方向
        /// </summary>
        internal Grand.Vector3d EndMove;
        /// <summary>
        /// 开始与其它轴线连接的ID
        /// </summary>
        internal uint StartIndex;
        /// <summary>
        /// 结束与其它轴线连接的ID
        /// </summary>
        internal uint EndIndex;
        /// <summary>
        /// Kong by default, Ban when a constructor takes a move vector from an end model, Zhu after
        /// TrimAtPoint or SplitAtLine cuts this end.
        /// </summary>
        internal BanGanJinDuan StartState;
        internal BanGanJinDuan EndState;
        internal bool IsTooShort()
        {
            //长度
            if (Points == null || Points.Length < 2) return true;
            double length = 0;
            for (int i = 0; i < Points.Length - 1; i++)
            {
                // Adds up the full 3D segment lengths, so a sloped line counts as longer than its
                // plan length.
                length += (Points[i].To3d() - Points[i + 1].To3d()).Length();
            }
            return length < RooBuJinData.GetMinSegmentLength();
        }
        #endregion

        #region 与三维模型的交互

        internal void ClearPoints(bool clearAll)
        {
            // Afterwards FirstPoint2d, GetBounds, Clone and the trim and split methods fail until
            // points are set again.
            Points = null;
        }

        internal Grand.Point2d FirstPoint2d()
        {
            return Points[0].To2d();
        }

        internal Grand.Point2d LastPoint2d()
        {
            return Points.Last().To2d();
        }

        internal Grand.Bound2d GetBounds()
        {
            // Uses only the two end points, so interior points that bulge sideways fall outside
            // the box.
            return new Grand.Bound2d(new Grand.Point2d[] { Points[0].To2d(), Points.Last().To2d() });
        }

        internal ProfileLine Clone()
        {
            // ToArray gives the copy its own array, so replacing points in one line does not
            // change the other's array.
            var copy = new ProfileLine
            {
                Points = Points.ToArray()
            };
            copy.StartMove = StartMove;
            copy.EndMove = EndMove;
            copy.StartIndex = StartIndex;
            copy.EndIndex = EndIndex;
            copy.StartState = StartState;
            copy.EndState = EndState;
            return copy;
        }
        #endregion

        public ProfileLine()
        {
            StartMove = Grand.Vector3d.ZERO;
            EndMove = Grand.Vector3d.ZERO;
            StartIndex = 0;
            EndIndex = 0;
            StartState = BanGanJinDuan.Kong;
            EndState = BanGanJinDuan.Kong;

        }

        internal ProfileLine(List<Tuple<RooArea3D, List<Grand.Point3d[]>>> data, Grand.Vector2d dir)
        {
            StartMove = Grand.Vector3d.ZERO;
            EndMove = Grand.Vector3d.ZERO;
            StartIndex = 0;
            EndIndex = 0;
            StartState = BanGanJinDuan.Kong;
            EndState = BanGanJinDuan.Kong;

            foreach (var area in data)
            {
                foreach (var segment in area.Item2)
                {
                    // Only two-point segments are used, and AddPoint merges ends that meet within
                    // 5 plan units, so shared corners are not duplicated.
                    if (segment.Length != 2) continue;
                    AddPoint(segment[0]);
                    AddPoint(segment[1]);
                }
            }
            // Sorting after the merge turns the unordered set of points into a run along dir.
            SortByDirection(dir);
        }

        internal ProfileLine(IList<Grand.Point3d> pts, TelosModel startModel, TelosModel endModel)
        {
            StartMove = Grand.Vector3d.ZERO;
            EndMove = Grand.Vector3d.ZERO;
            StartIndex = 0;
            EndIndex = 0;
            StartState = BanGanJinDuan.Kong;
            EndState = BanGanJinDuan.Kong;
            Points = pts.Select(p => new GangJinPoint(p)).ToArray();
            // An end model counts only when WgLen is nonzero; it then supplies that end's move
            // vector and marks the end Ban.
            if (startModel != null && startModel.WgLen != 0)
            {
                StartMove = startModel.MoveVec;
                StartState = BanGanJinDuan.Ban;
            }
            if (endModel != null && endModel.WgLen != 0)
            {
                EndMove = endModel.MoveVec;
                EndState = BanGanJinDuan.Ban;
            }
        }

        internal void TrimAtPoint(Grand.Point2d point, int index, bool atStart)
        {
            // Nothing to trim if the chosen end already lies within 2 plan units of the point.
            if (GeometryHelpers.IsNear2d(FirstPoint2d(), point, 2) && atStart) return;
            if (GeometryHelpers.IsNear2d(LastPoint2d(), point, 2) && !atStart) return;

            var points = Points.ToList();
            // Offsets are measured along the unit plan direction from the first point to the last,
            // and SignWithTolerance makes anything within 1 unit count as 0, on the point.
            var dir = (LastPoint2d() - FirstPoint2d()).Normal();
            for (int i = 0; i < points.Count - 1; i++)
            {
                var current = points[i];
                var next = points[i + 1];
                double currentOffset = (current.To2d() - point) * dir;
                double nextOffset = (next.To2d() - point) * dir;
                int currentSign = GeometryHelpers.SignWithTolerance(currentOffset, 1);
                int nextSign = GeometryHelpers.SignWithTolerance(nextOffset, 1);
                if (atStart)
                {
                    // A point behind the trim point is removed, and i-- makes the loop test the
                    // same index again, which now holds the next point; removal repeats until a
                    // point sits on the trim point, which then becomes the new start.
                    if (currentSign == -1 && (nextSign == 0 || nextSign == -1))
                    {
                        points.RemoveAt(i--);
                        if (nextSign == -1)
                            continue;
                        StartIndex = (uint)index;
                        StartState = BanGanJinDuan.Zhu;
                        break;
                    }
                    else if (currentSign == -1 || nextSign == 1)
                    {
                        double planLength = (current - next).To2d().Length();
                        double rise = next.Z - current.Z;
                        double offset = (point - current.To2d()) * dir;
                        double deltaZ = rise / planLength * offset;
                        points[i] = new GangJinPoint(GeometryHelpers.ToPoint3d(point, current.Z + deltaZ));
                        StartIndex = (uint)index;
                        StartState = BanGanJinDuan.Zhu;
                        break;
                    }
                }
                else
                {
                    // For the end, the first segment that reaches or crosses the trim point is
                    // kept and every point after it is dropped.
                    if (currentSign == -1 && (nextSign == 0 || nextSign == 1))
                    {
                        while (points.Count > i + 2)
                            points.RemoveAt(points.Count - 1);
                        // If next lies past the trim point it is pulled back onto it with
                        // interpolated Z; if it lies on the point it is kept as is.
                        if (nextSign == 1)
                        {
                            double planLength = (current - next).To2d().Length();
                            double rise = next.Z - current.Z;
                            double offset = (point - current.To2d()) * dir;
                            double deltaZ = rise / planLength * offset;
                            points[i + 1] = new GangJinPoint(GeometryHelpers.ToPoint3d(point, current.Z + deltaZ));
                        }
                        EndIndex = (uint)index;
                        EndState = BanGanJinDuan.Zhu;
                        break;
                    }
                }
            }
            Points = points.ToArray();
        }

        internal ProfileLine SplitAtLine(Grand.SegmentLine2d segmentLine2d)
        {
            // Returns null when there is nothing to split: no crossing, or a crossing within 5
            // units of the line's first or last point.
            if (Points.Length == 0) return null;
            var points = Points.ToList();
            var head = new List<GangJinPoint>();
            int i = 1;
            for (i = 1; i < points.Count; i++)
            {
                var current = points[i - 1];
                var next = points[i];
                Grand.SegmentLine2d segment = new Grand.SegmentLine2d(current.To2d(), next.To2d());
                var intersections = segment.IntersectPoint(segmentLine2d);
                // head collects every point before the crossing; the crossing point becomes both
                // head's last point and this line's new first point.
                head.Add(current);
                if (intersections == null)
                {
                    if (i == points.Count - 1)
                        return null;
                    continue;
                }
                if (GeometryHelpers.IsNear2d(intersections[0], segment.StartPoint, 5) && i == 1)
                    return null;
                if (GeometryHelpers.IsNear2d(intersections[0], segment.EndPoint, 5) && i == points.Count - 1)
                    return null;
                var planLength = segment.Length();
                var rise = next.Z - current.Z;
                var slope = rise / planLength;
                var distance = (intersections[0] - current.To2d()).Length();
                var deltaZ = slope * distance;
                var splitPoint = new GangJinPoint(GeometryHelpers.ToPoint3d(intersections[0], current.Z + deltaZ));
                head.Add(splitPoint);
                points[i - 1] = splitPoint;
                // Setting i to 0 skips the removal below, since the split point already sits at
                // index 0.
                if (i == 1) i = 0;
                break;
            }
            //消除前面的点
            if (i != 0 && i != points.Count)
            {
                // Example: points at x=0, 100, 200 cut at x=150 breaks with i=2; one leading point
                // is removed, leaving [split, 200] here and [0, 100, split] in head.
                while (i > 1)
                {
                    points.RemoveAt(0);
                    i--;
                }
            }
            Points = points.ToArray();
            //生成新的轴线
            var headLine = new ProfileLine();
            headLine.Points = head.ToArray();
            headLine.StartMove = StartMove;
            headLine.StartIndex = StartIndex;
            headLine.StartState = StartState;
            headLine.EndState = BanGanJinDuan.Zhu;
            StartMove = Grand.Vector3d.ZERO;
            StartIndex = 0;
            StartState = BanGanJinDuan.Zhu;
            return headLine;
        }

        internal void ExtendStart(double length)
        {
            if (Points == null || Points.Length < 2) return;
            var endPoint = Points[0];
            var neighbor = Points[1];
            var direction = endPoint - neighbor;
            double planLength = direction.To2d().Length();
            double rise = neighbor.Z - endPoint.Z;
            double spatialLength = Math.Sqrt(Math.Pow(planLength, 2) + Math.Pow(rise, 2));
            // Scaling by spatial over plan length makes the plan extension equal length while
            // following the slope: plan 30, rise 40 gives 50/30*6 = 10 along the segment, i.e. 6
            // across and 8 up; the first two points must differ in plan.
            double distance = spatialLength / planLength * length;
            Points[0] = endPoint + direction.Normal() * distance;
        }

        internal void ExtendEnd(double length)
        {
            if (Points == null || Points.Length < 2) return;
            var endPoint = Points[Points.Length - 1];
            var neighbor = Points[Points.Length - 2];
            var direction = endPoint - neighbor;
            double planLength = direction.To2d().Length();
            double rise = neighbor.Z - endPoint.Z;
            double spatialLength = Math.Sqrt(Math.Pow(planLength, 2) + Math.Pow(rise, 2));
            // Same scaling as ExtendStart, applied along the last segment beyond the final point.
            double distance = spatialLength / planLength * length;
            Points[Points.Length - 1] = endPoint + direction.Normal() * distance;
        }
        /// <summary>
        /// 标高连续
        /// </summary>
        /// <param name="pt"></param>
        internal void AddPoint(Grand.Point3d pt)
        {
            var newPoint = new GangJinPoint(pt);
            if (Points == null) Points = new GangJinPoint[] { newPoint };
            else
            {
                bool flag = false;
                //标高额
                for (int i = 0; i < Points.Length; i++)
                {
                    // Every existing point within 5 plan units takes the higher of its own Z and
                    // the new Z rounded to a tenth, and the new point is then dropped.
                    if (GeometryHelpers.IsNear2d(Points[i].To2d(), pt.To2d(), 5))
                    {
                        var existing = Points[i];
                        existing.Z = Math.Max(existing.Z, GeometryHelpers.RoundToTenth(pt.Z));
                        Points[i] = existing;
                        flag = true;
                    }
                }
                if (flag) return;
                // A point that matches an existing one under the & operator is not added either.
                if (Points.Count(p => p & newPoint) > 0)
                    return;

                var count = Points.Length;
                var expanded = new GangJinPoint[count + 1];
                for (int i = 0; i < count; i++)
                    expanded[i] = Points[i];
                // An appended point keeps its unrounded Z; only merged heights are rounded.
                expanded[count] = new GangJinPoint(pt);
                Points = expanded;
            }
        }

        internal void SortByDirection(Grand.Vector2d direction)
        {
            if (Points == null || Points.Length < 2) return;
            var origin = Points[0].To2d();
            // Projecting onto direction relative to the first point orders points along it;
            // direction need not be unit length, and Array.Sort may reorder points that project
            // equally.
            Array.Sort(Points, (a, b) =>
            {
                var projA = (a.To2d() - origin) * direction;
                var projB = (b.To2d() - origin) * direction;
                return projA.CompareTo(projB);
            });
        }
    }
}
