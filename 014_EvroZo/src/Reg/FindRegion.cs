/*
 * Traces the outline around P0 through a set of 2D segments and records its corner points. Trace
 * casts a ray from P0 in +X, takes the nearest segment it crosses, and then keeps moving to a
 * segment that crosses the current one, with Line.Jao finding the crossing points. Each segment is
 * removed from LS once used, so none is visited twice, and the walk ends when no remaining segment
 * crosses the current one. All the work happens in the constructor; GetPoints returns the result.
 */
namespace EvroZo.Reg
{
    using System;
    using System.Collections.Generic;
    using Grand;
    using System.Linq;
    using System.Windows.Forms;

    public class FindRegion
    {
        /// <summary>
        /// Segments not yet used by the trace; each is a mutable Line that is trimmed when chosen.
        /// </summary>
        List<Line> LS;
        Point2d P0;
        private double EV;
        List<Point2d> PS;
        public FindRegion(Point2d pt, IList<SegmentLine2d> ls)
        {
            LS = new List<Line>();
            EV = 1E-10;
            PS = new List<Point2d>();
            P0 = pt;
            foreach (var item in ls)
            {
                LS.Add(new Line(item.StartPoint, item.EndPoint));
            }

            Trace();
        }
        private void AddPoint(Point2d a)
        {
            PS.Add(a);
        }
        /// <summary>
        /// Finds the segment whose crossing with the horizontal through P0 is nearest on the +X
        /// side.
        /// </summary>
        private Line FindFirstLine()
        {
            Line line = null;
            double num = 0;
            Point2d point = default(Point2d);
            foreach (var item in LS)
            {
                // Segments lying wholly above or below P0's height, or horizontal ones, cannot
                // cross the ray.
                if (item.SP.Y >= P0.Y + EV && item.EP.Y >= P0.Y + EV)
                    continue;
                if (item.SP.Y < P0.Y - EV && item.EP.Y < P0.Y - EV)
                    continue;

                var d0 = item.SP.Y - P0.Y;
                var d1 = item.EP.Y - P0.Y;
                if (Math.Abs(d0 - d1) < EV)
                    continue;
                // This is the fraction along the segment where it reaches P0.Y. With P0=(0,0) and
                // a segment from (5,-1) to (5,3), d0=-1 and d1=3, so the fraction is 0.25, the
                // crossing is (5,0), and the distance is 5.
                var d2 = d0 / (d0 - d1);
                var pt = item.SP + (item.EP - item.SP) * d2;
                d0 = Vector2d.XAxis * (pt - P0);
                if (d0 < -EV)
                    continue;
                if (line == null || d0 < num)
                {
                    line = item;
                    num = d0;
                    point = pt;
                }
            }

            if (line != null)
            {
                LS.Remove(line);
                // The chosen segment is cut to start at the crossing and turned to run upward; a
                // downward segment keeps its old start as its new end.
                if (line.V * Vector2d.YAxis < 0)
                {
                    line.EP = line.SP;
                    line.SP = point;
                    line.V = line.V.R();
                }
                else
                {
                    line.SP = point;
                }
            }
            return line;
        }
        /// <summary>
        /// Among the remaining segments crossed by ln, the nearest one with Fang set wins; if none
        /// has Fang set, the farthest along ln is taken. The choice is then trimmed to start at its
        /// crossing JP, which becomes the next outline point.
        /// </summary>
        private Line FindNextLine(Line ln)
        {
            if (LS.Count == 0)
                return null;
            List<Line> list = new List<Line>();
            foreach (var item in LS)
            {
                if (ln.Jao(item))
                    list.Add(item);
            }
            if (list.Count == 0)
                return null;

            list.Sort((Line a, Line b) =>
            {
                return a.Len.CompareTo(b.Len);
            });
            {
                Line line = null;
                foreach (var item in list)
                {
                    if (item.Fang)
                    {
                        line = item;
                        break;
                    }
                }
                if (line == null)
                    line = list[list.Count - 1];

                LS.Remove(line);

                // Stat 0 crosses mid-segment: the Fang side is kept, otherwise the segment is
                // reversed toward its old start. Stat 2 touches at its end, so it is reversed;
                // Stat 1 already starts at the crossing and is kept.
                if (line.Stat == 0)
                {
                    if (line.Fang)
                    {
                        line.SP = line.JP;
                    }
                    else
                    {
                        line.EP = line.SP;
                        line.SP = line.JP;
                        line.V = line.V.R();
                    }
                }
                else if (line.Stat == 2)
                {
                    line.EP = line.SP;
                    line.SP = line.JP;
                    line.V = line.V.R();
                }

                AddPoint(line.JP);

                return line;
            }
        }
        private void Trace()
        {
            Line line = FindFirstLine();
            if (line == null)
                return;

            AddPoint(line.SP);
            do
            {
                line = FindNextLine(line);
            } while (line != null);
        }
        /// <summary>
        /// Returns null when the trace found fewer than two points, including when the ray hit
        /// nothing.
        /// </summary>
        public Point2d[] GetPoints()
        {
            if (PS.Count < 2)
                return null;
            return PS.ToArray();
        }
    }
}
