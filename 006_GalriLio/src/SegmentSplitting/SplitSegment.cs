/*
 * Builds axis-aligned grid lines from four coordinate lists and trims them where they cross.
 * SplitAll spans each line across the bounding box of all coordinates, then clips every vertical
 * line against every horizontal one. Clip can move endpoints of both segments in place, so the
 * results depend on the order lines are visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using Snowe;

namespace SegmentSplitting
{
    class SplitSegment
    {
        internal Grand.Point2d Start, End;

        /// <summary>
        /// These are fixed at construction, and clipping keeps them valid because endpoints only
        /// move along the line.
        /// </summary>
        Grand.Vector2d direction, normal;

        SplitSegment(int a, int b, int e, int f)
        {
            Start = new Grand.Point2d(a, b);
            End = new Grand.Point2d(e, f);
            direction = (End - Start).Normal();
            normal = direction.Rotate90();
        }

        static List<SplitSegment> CreateSegments(List<int> xs, int a, int b, bool e)
        {
            List<SplitSegment> f = new List<SplitSegment>();
            foreach (int i in xs)
            {
                if (e) f.Add(new SplitSegment(i, a, i, b));
                else f.Add(new SplitSegment(a, i, b, i));
            }
            return f;
        }

        internal static List<SplitSegment> SplitAll(List<int> xs, List<int> xs1, List<int> ys, List<int> ys1)
        {
            // Min and Max throw on an empty list, so each list needs a value.
            int a = Math.Min(xs.Min(), xs1.Min()), b = Math.Max(xs.Max(), xs1.Max());
            int e = Math.Min(ys.Min(), ys1.Min()), f = Math.Max(ys.Max(), ys1.Max());
            // This reverses the callers' lists in place, which changes the clip order.
            xs.Reverse(); ys1.Reverse();
            List<SplitSegment> g = CreateSegments(xs, e, f, true);
            List<SplitSegment> i = CreateSegments(xs1, e, f, true);
            List<SplitSegment> m = CreateSegments(ys, a, b, false);
            List<SplitSegment> o = CreateSegments(ys1, a, b, false);
            foreach (SplitSegment s in g)
            {
                foreach (SplitSegment v in m)
                {
                    s.Clip(v, true, true);
                }
                foreach (SplitSegment x in o)
                {
                    s.Clip(x, false, true);
                }
            }
            foreach (SplitSegment z in i)
            {
                foreach (SplitSegment bt in m)
                {
                    z.Clip(bt, true, false);
                }
                foreach (SplitSegment cv in o)
                {
                    z.Clip(cv, false, false);
                }
            }
            g.AddRange(i); g.AddRange(m); g.AddRange(o);
            return g;
        }

        void Clip(SplitSegment a, bool b, bool e)
        {
            double f = normal * (a.Start - Start), g = normal * (a.End - Start);
            if (f == g) return;
            // For ends at signed distances 5 and -5 from this line, i is 0.5 and m is a's
            // midpoint.
            double i = f / (f - g);
            Grand.Point2d m = a.Start + (a.End - a.Start) * i;
            double o = (m - Start) * direction, p = (End - m) * direction, s = (m - a.Start) * a.direction, t = (a.End - m) * a.direction;
            // m must lie strictly inside both segments, so touching at an endpoint trims nothing.
            bool v = o > 0 && p > 0 && p < (End - Start) * direction, w = s > 0 && t > 0 && t < (a.End - a.Start) * a.direction;
            if (v && w)
            {
                // b picks which end of this segment moves to m, and e picks which end of a.
                if (!b) Start = m; else End = m;
                if (e) a.Start = m; else a.End = m;
            }
        }
    }
}
