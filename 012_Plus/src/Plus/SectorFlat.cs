/*
 * Gathers lines and arcs through Add, then IsSector checks whether they include at least two
 * distinct arc radii around one center and at least four distinct straight edges. Add stores lines
 * as they are and records arc radii immediately. The first arc fixes the shared center that later
 * arcs are measured against. IsSector must run after every Add call, because only then are the
 * buffered lines merged into collinear SectorEdge groups and the radii sorted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Plus
{
    public class SectorFlat
    {
        Point2d _ARCCENTER;
        List<int> _RADIUS;
        List<SectorEdge> _Line2DInfos;
        List<Line> _Line;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSector()
        {
            // These counts are rejected before merging, since merging can only reduce four or more
            // lines to fewer edges.
            if (_RADIUS.Count < 2 || _Line.Count < 4)
            {
                return false;
            }
            for (int i = 0; i < _Line.Count; i++)
            {
                Add_Line(_Line[i]);
            }
            if (_Line2DInfos.Count < 4)
            {
                return false;
            }

            _RADIUS.Sort();

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(Curve e)
        {
            if (e is Line)
            {
                _Line.Add(e as Line);
                return;
            }
            if (e is Arc)
            {
                Add_Arc(e as Arc);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Add_Arc(Arc a)
        {
            // The cast truncates, so a radius of 24.9 is stored as 24.
            var radius = (int)a.Radius;
            if (_RADIUS.Count == 0)
            {
                _ARCCENTER = a.Center.ToPoint2d();
                _RADIUS.Add(radius);
                return;
            }
            var d = _ARCCENTER - a.Center.ToPoint2d();
            // An arc whose center is more than 2 units from the first arc's center is ignored
            // entirely.
            if (d.Length > 2)
            {
                return;
            }
            foreach (var r in _RADIUS)
            {
                // With 100 already recorded, a radius of 108 (difference 8) counts as a duplicate,
                // but 110 (difference 10) is added.
                if (Math.Abs(radius - r) < 10)
                {
                    return;
                }
            }
            _RADIUS.Add(radius);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Add_Line(Line e)
        {
            // The first edge that accepts the line absorbs it and widens its extent. A line that
            // no edge accepts starts a new edge.
            foreach (var e1 in _Line2DInfos)
            {
                var b= e1.MergeCollinear(e);
                if (b) {
                    return;
                }
            }
            _Line2DInfos.Add(new SectorEdge(e));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SectorFlat()
        {
            _RADIUS = new List<int>();
            _Line2DInfos = new List<SectorEdge>();
            _Line = new List<Line>();
            return;
        }

        /// <summary>
        /// Represents an edge as an origin, a unit direction and the interval of projections along
        /// that direction that its merged lines cover.
        /// </summary>
        private class SectorEdge
        {
            public Point2d origin;
            public double minProjection;
            public double maxProjection;
            public Vector2d direction;
            public double Length;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public SectorEdge(Line line)
            {
                origin = line.StartPoint.ToPoint2d();
                var v = (line.EndPoint.ToPoint2d() - origin);
                direction = v.GetNormal();
                minProjection = 0.0;
                // Because direction is a unit vector, this equals the first line's length, and the
                // start point sits at projection 0.
                maxProjection = direction.DotProduct(line.EndPoint.ToPoint2d() - origin);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool MergeCollinear(Line line)
            {
                var pt1 = line.StartPoint.ToPoint2d(); 
                var pt2 = line.EndPoint.ToPoint2d();
                var MinAngle = direction.Perpendicular();
            

                // Measures both endpoints' perpendicular offsets from the edge line. They must
                // differ by at most 2, and each lie within 2 of the edge line, to merge.
                var Fp1 = MinAngle.DotProduct(pt1 - origin);
                var Fp2 = MinAngle.DotProduct(pt2 - origin);
                if (Math.Abs(Fp1 - Fp2) > 2.0 || Math.Abs(Fp1) > 2.0 || Math.Abs(Fp2) > 2.0)
                {
                    return false;
                }

                var F1 = direction.DotProduct(line.StartPoint.ToPoint2d() - origin);
                var F2 = direction.DotProduct(line.EndPoint.ToPoint2d() - origin);
                // The swap makes F1 no greater than F2 whatever way the line runs, so a reversed
                // line with projections 5 and 0 becomes 0 and 5.
                if (F1 > F2)
                {
                    var d = F1;
                    F1 = F2;
                    F2 = d;
                }
                // The extent only ever grows and gaps are not checked, so separate collinear lines
                // merge into one edge.
                if (F1 < minProjection)
                {
                    minProjection = F1;
                }
                if (F2 > maxProjection)
                {
                    maxProjection = F2;
                }

                return true;
            }
        }
    }
}
