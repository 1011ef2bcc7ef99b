/*
 * Represents a 2D segment by its start, a unit Direction, the length Length2 and Perpendicular,
 * which is Direction turned 90 degrees; the end and middle are computed from these. Methods test
 * parallelism, collinearity and intersections within fixed tolerances, and merge, split, trim or
 * extend a segment in place while keeping its Direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grand;
using Snow;

namespace SegmentModel {
    using BeamSettings;

    class Segment {
        internal virtual Bound2d GetBounds() {
            return new Bound2d(GetStart(), GetEnd());
        }

        internal Vector2d Perpendicular, Direction;
        Point2d startPoint; internal double Length2;

        internal SegmentLine2d GetSegmentLine() {
            return new SegmentLine2d(GetStart(), GetEnd());
        }


        internal Line2d GetLine() {
            return new Line2d(GetStart(), Direction);
        }

        /// <summary>
        /// начальная точка
        /// </summary>
        internal Point2d GetStart() {
            return startPoint;
        }

        internal void SetStart(Point2d value) {
            // The old end is read first and Direction is kept, so that end is reproduced only when
            // the new start lies on the line behind it.
            var opt = GetEnd();
            startPoint = value;
            SetEnd(opt);
        }

        internal Point2d GetEnd() {
            return GetStart() + Direction * Length2;
        }

        internal void SetEnd(Point2d value) {
            Length2 = (value - GetStart()).Length();
        }

        internal Point2d GetMiddle() {
            return startPoint + Direction * Length2 * 0.5;
        }


        internal Segment() {
        }


        internal Segment(Segment a) {
            Length2 = a.Length2;
            Direction = a.Direction;
            startPoint = a.startPoint;
            Perpendicular = a.Perpendicular;
        }

        internal void Reverse() {
            // GetEnd is read before Direction flips, since it uses the old direction.
            startPoint = GetEnd();
            Direction = Direction.R();
            Perpendicular = Perpendicular.R();
        }


        internal Segment(Point2d a, Point2d b, bool autoreverse = true) {
            startPoint = a;
            var v = b - a;
            Length2 = v.Length();
            Direction = v.Normal();
            // When Geometry.Reading returns -1 for the direction, the endpoints are swapped;
            // autoreverse false keeps a to b.
            if(autoreverse && Geometry.Reading( Direction) == -1) {
                Direction = Direction.R();
                startPoint = b;
            }
            Perpendicular = Direction.Rotate90();
        }


        internal Segment( ISegment2D cline, bool autoreverse = true) {
            var b = cline.End;
            startPoint = cline.Start;
            var v = b - startPoint;
            Length2 = v.Length();
            Direction = v.Normal();
            if(autoreverse && Geometry.Reading(Direction) == -1) {
                Direction = Direction.R();
                startPoint = b;
            }
            Perpendicular = Direction.Rotate90();
        }


        internal void Extend( double a) {
            // Lengthens both ends by a: SetStart keeps the old end and adds a, then the extra a
            // pushes the end out. Example: length 10 and a = 2 gives length 14, with the start 2
            // back and the end 2 forward.
            SetStart(GetStart() - Direction * a);
            Length2 += a;
        }

        internal virtual bool MatchesObject(object a) {
            return false;
        }


        /// <summary>
        /// содержит (приблизительно) прямая
        /// </summary>
        internal bool IsCollinearWith( Segment line) {
            // A segment is never collinear with itself; otherwise both endpoints of line must lie
            // within 5 of this infinite line, measured along Perpendicular.
            if(Equals(line))
                return false;
            if(!IsParallelTo( line))
                return false;

            var b = line.startPoint;
            if(GeometryHelpers.SignWithTolerance(Perpendicular * (b - startPoint), 5) != 0)
                return false;
            if(GeometryHelpers.SignWithTolerance(Perpendicular * (line.GetEnd() - startPoint), 5) != 0)
                return false;

            return true;
        }


        /// <summary>
        /// грубо одинаково направлены
        /// </summary>
        internal bool IsParallelTo( Segment line) {
            // The bound 0.98 allows about 11.5 degrees, in either orientation.
            return Math.Abs(line.Direction * Direction) > 0.98;
        }

        internal Segment SplitAt( Segment a) {
            Point2d point = new Point2d();
            // On success this is cut at the point and the far part is returned, possibly reversed
            // by its constructor.
            if(!TryGetIntersection( a, ref point))
                return null;

            if(!GeometryHelpers.IsOnSegment(GetSegmentLine(), point, 3))
                return null;

            var res = new Segment(point, GetEnd());
            Length2 = (point - startPoint) * Direction;
            return res;
        }


        internal bool TryGetIntersection( Segment a, ref Point2d point) {
            if(IsParallelTo(a))
                return false;

            if(!GeometryHelpers.BoundsOverlap(GetBounds(), a.GetBounds(), 5))
                return false;

            var b = a.GetEnd();
            // f and f2 are the signed offsets of a's endpoints across this line; equal signs under
            // tolerance 5 mean no crossing. Example: f = 4 and f2 = -6 give tk = 0.4, 40% of the
            // way along a.
            var f = Perpendicular * (a.GetStart() - GetStart());
            var f2 = Perpendicular * (b - GetStart());
            var sign = GeometryHelpers.SignWithTolerance(f, 5);
            var sign2 = GeometryHelpers.SignWithTolerance(f2, 5);
            if(sign == sign2)
                return false;

            var tk = f / (f - f2);
            point = a.GetStart() + (b - a.GetStart()) * tk;

            if(!GetSegmentLine().Contain(point))
                return false;

            if(!a.GetSegmentLine().Contain(point))
                return false;

            return true;
        }


        internal Point2d? GetIntersectionPoint(Segment a) {
            if(IsParallelTo(a))
                return null;

            // Intersects the infinite lines: q is the distance along Direction from the start,
            // taken from the ratio of % products; null when parallel or that product is exactly 0.
            var t = Direction % a.Direction;
            if(t == 0)
                return null;

            var q = (a.GetStart() - GetStart()) % a.Direction / t;

            var ab = Direction * q;
            return GetStart() + ab;
        }


        internal bool IsSeparatedBy( Point2d point) {
            // True when the two ends get opposite nonzero signs relative to the point under
            // tolerance 1, meaning the point lies between them along Direction.
            var n1 = GeometryHelpers.SignWithTolerance((GetStart() - point) * Direction, 1);
            var n2 = GeometryHelpers.SignWithTolerance((GetEnd() - point) * Direction, 1);

            return n1 + n2 == 0 && n1 != 0;
        }

        internal void MergeOverlap( Segment line) {
            var rough = Direction * line.Direction;
            if(Math.Abs(rough) < 0.98)
                return;

            // The argument is reversed in place when it runs opposite to this.
            if(rough < 0)
                line.Reverse();

            var vec = line.GetStart() - GetStart();
            var vec1 = line.GetEnd() - GetStart();

            var t1 = Math.Max(Length2, Direction * vec1);
            var t2 = Math.Min(0, Direction * vec);

            var op = GetStart();
            SetStart(op + Direction * t2);
            Length2 = t1 - t2;
        }


        internal bool MergeWith( Segment line, bool A = false) {
            var vec = line.GetStart() - GetStart();
            var vec2 = line.GetEnd() - GetStart();
            var l = Length2;

            var d1 = Direction * vec;
            var d2 = Direction * vec2;

            var t1 = Math.Max(0, d1);
            var t2 = Math.Min(l, d2);

            if(t1 > t2 + 10 && !A)
                return false;

            t1 = Math.Max(l, d2);
            t2 = Math.Min(0, d1);

            var op = GetStart();
            SetStart(op + Direction * t2);
            Length2 = t1 - t2;

            return true;
        }

        internal bool TrimToIntersection(Segment a, bool A = true) {
            var cp = GetLine().IntersectPoint(a.GetLine());
            // A moves the start, otherwise the end; a point already within 2 of that end leaves
            // the segment as is and returns false.
            if(A) {
                if(GeometryHelpers.IsNear2d(cp, GetStart(), 2))
                    return false;
                SetStart(cp);
                return true;
            }
            if(GeometryHelpers.IsNear2d(cp, GetEnd(), 2))
                return false;
            SetEnd(cp);
            return true;
        }

        internal static List<Segment> FromPoints(IList<Point2d> pts) {
            if(pts == null || pts.Count < 2)
                return null;
            var vv = pts[0];
            var kot = new List<Segment>();
            for(int i = 1; i < pts.Count; i++) {
                kot.Add(new Segment(vv, pts[i], false));
                vv = pts[i];
            }
            if(!GeometryHelpers.IsNear2d(pts[0], kot[0].GetStart(), 2))
                kot.Reverse();
            return kot;
        }
    }
}
