/*
 * Clips 2D lines against one area's boundary and returns results lifted onto the area's plane. The
 * constructor turns the boundary into segments once. ClipSegments returns the spans of a line that
 * lie between alternating boundary crossings. CollectIntersections appends crossing points, each
 * with its distance along the line, to a list owned by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Grand;
using UtilityBeam;
namespace SectionCutting
{
    struct PlateSectionCutter
    {
        internal RooArea3D Area; internal List<SegmentLine2d> SegmentLines;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PlateSectionCutter(RooArea3D a)
        {
            Area = a; SegmentLines = StaticDebugClass.PointsToSegmentLines(a.GetBoundary(), true, 0d);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Point3d[]> ClipSegments(Line2d a)
        {
            var line = a;
            List<Tuple<Point2d, bool>> jiaoDian = new List<Tuple<Point2d, bool>>();//是相交点就是False 边点就是True
            foreach (var Position in SegmentLines)
            {
                // Position gives the side of the line a point is on; 0 means on the line.
                var startPosition = line.Position(Position.StartPoint); var endPosition = line.Position(Position.EndPoint);

                // A segment lying along the line adds no point.
                if (startPosition == 0 && endPosition == 0) continue;
                if (startPosition == 0 || endPosition == 0) { jiaoDian.Add(new Tuple<Point2d, bool>(startPosition == 0 ? Position.StartPoint : Position.EndPoint, true)); continue; }
                if (startPosition < 0 && endPosition > 0 || (startPosition > 0 && endPosition < 0))
                {
                    // These values are signed offsets from the line, and scale is where the sign
                    // changes. Example: offsets 2 and -6 give scale 0.25, a quarter of the way
                    // from the start.
                    var locationStart = line.Vector.Rotate90() * (Position.StartPoint - line.Point);
                    var locationEnd = line.Vector.Rotate90() * (Position.EndPoint - line.Point);
                    var scale = locationStart / (locationStart - locationEnd);
                    jiaoDian.Add(new Tuple<Point2d, bool>(Position.StartPoint + (Position.EndPoint - Position.StartPoint) * scale, false));
                }
            }
            // Sorting by projection onto the line's direction puts the points in order along the
            // line.
            jiaoDian.Sort((x, y) => (line.Vector * (x.Item1 - line.Point)).CompareTo((line.Vector * (y.Item1 - line.Point))));
            List<Point3d[]> Pairings = new List<Point3d[]>();
            Boolean zhengFu = true;
            // The flag flips for each adjacent pair unless both points are boundary vertices. A
            // pair is emitted on every second flip. Example: with four crossings A, B, C, D, the
            // pairs A–B and C–D are returned.
            for (int i = 0; i < jiaoDian.Count - 1; i++)
            {
                var iPt = jiaoDian[i];

                var iPt1 = jiaoDian[i + 1];

                if (iPt.Item2 && iPt1.Item2) continue;
                zhengFu = !zhengFu;
                if (zhengFu) continue;
                Point3d[] pt3ds = new[] { Area.LiftToPlane(iPt.Item1), Area.LiftToPlane(iPt1.Item1) };
                Pairings.Add(pt3ds);
            }
            return Pairings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CollectIntersections(List<Tuple<Point3d, double>> jiaoDian, Line2d a)
        {
            var line = a;
            var area = Area;
            // A point is added only if no entry already in the list lies within 2 units of it
            // along the line. The check includes entries from earlier calls.
            Action<Point2d> addPoint = iPt =>
            {
                var len = (iPt - line.Point) * line.Vector;
                if (jiaoDian.Count(F => Math.Abs(len - F.Item2) < 2) == 0)
                {
                    jiaoDian.Add(new Tuple<Point3d, double>(area.LiftToPlane(iPt), len));
                }
            };
            foreach (var Position in SegmentLines)
            {
                var startPosition = line.Position(Position.StartPoint); var endPosition = line.Position(Position.EndPoint);

                if (startPosition == 0 && endPosition == 0) continue;
                // When the start vertex lies on the line, an end vertex that is also on the line
                // is not tested in this step.
                if (startPosition == 0) addPoint(Position.StartPoint); else if (endPosition == 0) addPoint(Position.EndPoint);
                else if (startPosition < 0 && endPosition > 0 || (startPosition > 0 && endPosition < 0))
                {
                    var locationStart = line.Vector.Rotate90() * (Position.StartPoint - line.Point);
                    var locationEnd = line.Vector.Rotate90() * (Position.EndPoint - line.Point);
                    var scale = locationStart / (locationStart - locationEnd);
                    addPoint(Position.StartPoint + (Position.EndPoint - Position.StartPoint) * scale);
                }
            }
        }

    }

}
