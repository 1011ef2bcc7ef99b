/*
 * Snaps a point onto nearby segments. Each SnapLine is a segment with a tolerance. Both static
 * methods keep only segments where the point's perpendicular offset and its position along the
 * segment fall within that tolerance. For each kept segment they take the foot of the
 * perpendicular, then return a unit vector from the point toward the nearest foot. The first
 * method drops near-horizontal segments when several match and falls back to (maxVal, 0); the
 * second falls back to a zero vector and averages two near-equal candidates.
 */
using System;
using System.Collections.Generic;
using Grand;

namespace SnapGeometry
{
    internal struct SnapLine
    {
        internal Point2d Start;
        internal Point2d End;
        internal int Tolerance;

        internal Vector2d Direction { get { return (End - Start).Normal(); } }

        internal SnapLine(Point2d a, Point2d b, int e) { Start = a; End = b; Tolerance = e; }

        internal void ShiftSideways()
        {
            // Moves both ends 2 units perpendicular to the segment, so the direction and length
            // stay the same.
            Vector2d e = Direction.Rotate90() * 2.0;
            Start += e;
            End += e;
        }

        internal static Vector2d SnapDirectionOrDefault(IList<SnapLine> lines, Point2d coord, int maxVal)
        {
            var list = new List<Tuple<SnapLine, Point2d, double>>();
            foreach (var line in lines)
            {
                Vector2d v1 = coord - line.Start;
                if (Math.Abs(v1 * line.Direction.Rotate90()) > line.Tolerance + 1) continue;
                double len = v1 * line.Direction;
                // The projection must lie between -Tolerance and length+Tolerance. Example:
                // segment (0,0)-(0,10), Tolerance 2, point (1.5,4) gives offset 1.5, projection 4,
                // foot (0,4) and result (-1,0).
                if (len < -line.Tolerance || len > line.Direction * (line.End - line.Start) + line.Tolerance) continue;
                Point2d pt = line.Start + line.Direction * (float)len;
                list.Add(new Tuple<SnapLine, Point2d, double>(
                    line, pt, Math.Abs(line.Direction.Rotate90() * (pt - coord)))
                    );
            }

            // With several candidates, segments within about 4.4 degrees of the X axis are
            // dropped; this can empty the list and lead to the fallback.
            if (list.Count > 1) list.RemoveAll(x => Math.Abs(x.Item1.Direction * Vector2d.XAxis) > 0.997);
            list.Sort((a, b) => a.Item3.CompareTo(b.Item3));
            // This fallback has length maxVal, not 1.
            if (list.Count == 0) return new Vector2d(maxVal, 0);
            return (list[0].Item2 - coord).Normal();
        }

        internal static Vector2d Project2LineNotIncludeGisSewagePipes(IList<SnapLine> lines, Point2d coord)
        {
            var list = new List<Tuple<SnapLine, Point2d, double>>();
            foreach (var line in lines)
            {
                Vector2d v1 = coord - line.Start;
                // Unlike the method above, no extra unit of slack is added to the tolerance here.
                if (Math.Abs(v1 * line.Direction.Rotate90()) > line.Tolerance) continue;
                double len = v1 * line.Direction;
                if (len < -line.Tolerance || len > line.Direction * (line.End - line.Start) + line.Tolerance) continue;
                Point2d pt = line.Start + line.Direction * (float)len;
                list.Add(new Tuple<SnapLine, Point2d, double>(
                    line, pt, Math.Abs(line.Direction.Rotate90() * (pt - coord)))
                    );
            }

            if (list.Count == 0) return default(Vector2d);
            if (list.Count > 1)
            {
                list.Sort((a, b) => a.Item3.CompareTo(b.Item3));
                if (Math.Abs(list[0].Item3 - list[1].Item3) < 3) //离两个线路都非常靠近的节点的地面垂直方向，就取得两个方向的平均值
                    return (list[0].Item2 - coord + (list[1].Item2 - coord)).Normal();
            }
            return (list[0].Item2 - coord).Normal();
        }
    }
}
