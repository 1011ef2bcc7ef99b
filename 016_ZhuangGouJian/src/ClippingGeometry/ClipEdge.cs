/*
 * Builds a grid of line segments from four lists of integer positions and trims them at their
 * crossings. BuildBoundaryEdges turns each list into vertical or horizontal edges that span the
 * overall extent of all four lists. It then runs every edge of _L and _U through ClipAgainst with
 * every edge of _R and _B, which shortens both edges of a crossing pair in place. Because each
 * trim changes later tests, the order of the loops and the stored endpoints form shared state that
 * decides the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Grand;
using Point2d = Grand.Point2d;

namespace ClippingGeometry
{
    internal class ClipEdge
    {
        internal Point2d StartPoint;

        internal Point2d EndPoint;

        /// <summary>
        /// Set once in the constructor and never updated; a trim only moves an endpoint along the
        /// same line, so direction and normal stay valid.
        /// </summary>
        private Vector2d direction;

        private Vector2d normal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ClipEdge(int x1, int y1, int x2, int y2)
        {
            StartPoint = new Point2d(x1, y1);
            EndPoint = new Point2d(x2, y2);
            direction = (EndPoint - StartPoint).Normal();
            normal = direction.Rotate90();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<ClipEdge> CreateEdges(List<int> xs, int ymin, int ymax, bool h)
        {
            List<ClipEdge> r = new List<ClipEdge>();
            foreach (int x in xs)
            {
                if (h)
                    r.Add(new ClipEdge(x, ymin, x, ymax));
                else
                    r.Add(new ClipEdge(ymin, x, ymax, x));
            }
            return r;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<ClipEdge> BuildBoundaryEdges(
            List<int> xs, List<int> xs1, List<int> ys, List<int> ys1)
        {
            // Min and Max throw on an empty list, so all four lists must hold at least one value.
            int xmin = Math.Min(xs.Min(), xs1.Min());
            int xmax = Math.Max(xs.Max(), xs1.Max());
            int ymin = Math.Min(ys.Min(), ys1.Min());
            int ymax = Math.Max(ys.Max(), ys1.Max());

            // Reverses the caller's xs and ys1 in place, which changes the edge order and so which
            // crossing trims first.
            xs.Reverse();
            ys1.Reverse();
            List<ClipEdge> _L = CreateEdges(xs, ymin, ymax, true);
            List<ClipEdge> _U = CreateEdges(xs1, ymin, ymax, true);
            List<ClipEdge> _R = CreateEdges(ys, xmin, xmax, false);
            List<ClipEdge> _B = CreateEdges(ys1, xmin, xmax, false);

            // Flags per pair: _L against _R moves its own end and the R start; against _B its own
            // start and the B start; _U moves its own end or start and the R or B end.
            foreach (var bound in _L)
            {
                foreach (var rLine in _R)
                {
                    bound.ClipAgainst(rLine, true, true);
                }

                foreach (var rLine in _B)
                {
                    bound.ClipAgainst(rLine, false, true);
                }
            }

            foreach (var rBound in _U)
            {
                foreach (var rLine in _R)
                {
                    rBound.ClipAgainst(rLine, true, false);
                }

                foreach (var rLine in _B)
                {
                    rBound.ClipAgainst(rLine, false, false);
                }
            }

            _L.AddRange(_U);
            _L.AddRange(_R);
            _L.AddRange(_B);
            return _L;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClipAgainst(ClipEdge b, bool s, bool i)
        {
            // Signed distances of b's endpoints from this edge's line; f is where b crosses it.
            // For this edge (5,0)-(5,10) and b (0,4)-(10,4), f = 0.5 and r = (5,4) whichever way
            // normal points.
            double ds = normal * (b.StartPoint - StartPoint);
            double de = normal * (b.EndPoint - StartPoint);
            // Equal distances mean b runs parallel, so there is no crossing to compute.
            if (ds == de) return;
            double f = ds / (ds - de);
            Point2d r = b.StartPoint + (b.EndPoint - b.StartPoint) * f;
            double k = (r - StartPoint) * direction;
            double p = (EndPoint - r) * direction;
            double bw = (r - b.StartPoint) * b.direction;
            double ba = (b.EndPoint - r) * b.direction;
            // Strict bounds mean a crossing exactly at an endpoint of either edge trims nothing;
            // in the example k = 4 and p = 6 < 10, so r is inside.
            bool bp = k > 0 && p > 0 && p < (EndPoint - StartPoint) * direction;
            bool e = bw > 0 && ba > 0 && ba < (b.EndPoint - b.StartPoint) * b.direction;
            if (bp && e)
            {
                if (!s) StartPoint = r;
                else EndPoint = r;
                if (i) b.StartPoint = r;
                else b.EndPoint = r;
            }
        }
    }
}
