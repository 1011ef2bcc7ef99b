/*
 * Builds an outline offset by OffsetDistance around an open polyline and reports it piece by piece
 * through ArcEvent and LineEvent, in travel order and including end caps. The constructor filters
 * the input into _ptsInObject, merging nearly coincident points and collinear straight points. It
 * records each segment's unit direction in _lstDirs and each interior point's turn side in
 * _ObjInObj. BuildOffset then emits the first segment, each middle segment with a join arc from
 * the previous offset end, and the last segment with its cap, carrying the current end point
 * through every step. Both events are invoked without null checks, so handlers must be attached
 * before BuildOffset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;

namespace PathOffsetting
{
    internal class PolylineOffsetter
    {
        List<PolyPoint> _ptsInObject;
        List<Vector2d> _lstDirs;
        /// <summary>
        /// After construction, _lstDirs has one entry fewer than _ptsInObject, and _ObjInObj, once
        /// it has entries, one fewer than _lstDirs; _ObjInObj[k] is the turn at point k+1 between
        /// directions k and k+1.
        /// </summary>
        IList<int> _ObjInObj;
        int _outCorner;
        int _inCorner;

        /// <summary>
        /// Called with an arc centre and start and end angles; the radius is not passed.
        /// </summary>
        internal Action<Point2d, double, double> ArcEvent;
        internal Action<Point2d, Point2d> LineEvent;
        internal double OffsetDistance;

        internal PolylineOffsetter(IList<PolyPoint> pts, int outCorner, int inCorner, double snowSpace)
        {
            _outCorner = 3;
            _inCorner = 3;
            // OffsetDistance doubles as the merge threshold in _AddSomePTBold, so points are
            // filtered with 10 here and snowSpace takes effect only as the offset width
            // afterwards.
            this.OffsetDistance = 10;

            _ptsInObject = new List<PolyPoint>(pts.Count);
            _lstDirs = new List<Vector2d>(pts.Count);
            _ObjInObj = new List<int>(pts.Count);
            for (int i = 0; i < pts.Count; i++)
            {
                _AddSomePTBold(pts[i]);
            }
            _outCorner = outCorner;
            _inCorner = inCorner;
            this.OffsetDistance = snowSpace;
        }

        void _AddSomePTBold(PolyPoint testpt)
        {

            if (_ptsInObject.Count == 0)
            {
                _ptsInObject.Add(testpt);
                return;
            }

            var dir = testpt.To2d() - _ptsInObject[_ptsInObject.Count - 1].To2d();
            // This is a box test, not a Euclidean one: with threshold 10, (9,9) after (0,0) is
            // dropped although it lies about 12.7 away, while (10,0) is kept.
            if (Math.Abs(dir.X) < OffsetDistance && Math.Abs(dir.Y) < OffsetDistance)
            {
                return;
            }

            dir = dir.Normal();
            if (_lstDirs.Count > 0)
            {
                // Nearly parallel or reversed straight steps are merged. The last point, its
                // direction and its turn entry are removed, and the new point is re-added against
                // the point before it, which may merge again.
                if (Math.Abs(_lstDirs[_lstDirs.Count - 1] * dir) > 0.9998f &&
                    _ptsInObject[_ptsInObject.Count - 1].C == 0 &&
                    testpt.C == 0)
                {
                    _ptsInObject.RemoveAt(_ptsInObject.Count - 1);
                    _lstDirs.RemoveAt(_lstDirs.Count - 1);
                    if (_ObjInObj.Count > 0)
                    {
                        _ObjInObj.RemoveAt(_ObjInObj.Count - 1);
                    }
                    _AddSomePTBold(testpt);
                    return;
                }

                // Position compares the previous and new directions to give the turn side at the
                // last kept point; later code compares this value with Sign results and tests it
                // for > 0.
                _ObjInObj.Add(_lstDirs[_lstDirs.Count - 1].Position(dir));
            }

            _ptsInObject.Add(testpt);
            _lstDirs.Add(dir);
        }

        /// <summary>
        /// Emits the arc around pt1 from pt2 to ptLine; ends within 1 unit on both axes need no
        /// join. A negative sign swaps the two ends before the angles are taken.
        /// </summary>
        void EmitJoinArc(Point2d pt1, double r1, Point2d pt2, Point2d ptLine, int sign)
        {
            if (Math.Abs(pt2.X - ptLine.X) < 1 && Math.Abs(pt2.Y - ptLine.Y) < 1)
            {
                return;
            }

            if (sign < 0)
            {
                Overt.Swap(ref pt2, ref ptLine);
            }

            var dir2 = pt2 - pt1;
            var dir3 = ptLine - pt1;
            ArcEvent(pt1, dir2.Angle(), dir3.Angle());
        }

        int Sign(double c)
        {
            if (c > 0) return 1;
            if (c < 0) return -1;
            return 0;
        }

        /// <summary>
        /// Draws a cap at pt1 by rotating the radius vector ptSme-pt1 in steps of 45 degrees (2
        /// gives 90, 4 gives 180), with the sense set by sign. A negative count marks an end cap:
        /// the arc runs from ptSme to the rotated point, then a tick line leaves it. A positive
        /// count marks a start cap: the tick comes in first, then the arc returns to ptSme, keeping
        /// the emitted pieces in travel order. Zero draws nothing.
        /// </summary>
        void EmitCorner(int snowCornor, double r, Point2d pt1, Point2d ptSme, int sign)
        {
            bool isD = false;
            if (snowCornor < 0)
            {
                isD = true;
                snowCornor = -snowCornor;
            }
            if (snowCornor == 0)
            {
                return;
            }

            var dirSn = ptSme - pt1;

            double an = Math.PI * ((double)snowCornor / 4.0);
            if (sign == 1)
            {
                an = -an;
            }

            dirSn = dirSn.Rotate(an);

            var dirLine3 = dirSn.Rotate90();
            if (sign == 1)
            {
                dirLine3 = -dirLine3;
            }

            var ptSn = pt1 + dirSn;
            if (isD)
            {
                EmitJoinArc(pt1, r, ptSme, ptSn, -sign);
                // The tick is perpendicular to the rotated radius and three times its length, i.e.
                // 3r when ptSme lies r from pt1.
                LineEvent(ptSn, ptSn + dirLine3 * 3);
            }
            else
            {
                LineEvent(ptSn + dirLine3 * 3, ptSn);
                EmitJoinArc(pt1, r, ptSn, ptSme, sign);
            }
        }

        /// <summary>
        /// Emits the start cap and the offset of segment 0 and returns in endpt where that offset
        /// ends; for a two-point polyline it also emits the end cap.
        /// </summary>
        void _WorkFirstBold(double r, out Point2d endpt)
        {
            PolyPoint pt1 = _ptsInObject[0];
            PolyPoint pt2 = _ptsInObject[1];

            int sign = -1;
            if (pt1.C != 0)
            {
                sign = Sign(pt1.C);
                // The bulge, and sign with it, is flipped when it disagrees with the first turn,
                // so the arc bends to the side the rest of the offset follows.
                if (_ObjInObj.Count > 0 && sign != _ObjInObj[0])
                {
                    pt1.C = -pt1.C;
                    sign = -sign;
                }

                Arc2d? arc = Arc2d.CreatorArc(pt1.To2d(), pt2.To2d(), pt1.C);
                // If no arc can be built, endpt falls back to the segment end and no caps are
                // emitted.
                if (!arc.HasValue)
                {
                    endpt = pt2.To2d();
                    return;
                }

                Arc2d arcRR = arc.Value;
                // Growing the radius by r gives the concentric offset arc; the bulge sign picks
                // which arc end the start cap attaches to.
                arcRR.Radius = arcRR.Radius + r;

                EmitCorner(_outCorner, r, pt1.To2d(),
                    pt1.C > 0 ? arcRR.StartPoint : arcRR.EndPoint,
                    Sign(pt1.C));

                ArcEvent(arcRR.Circle, arcRR.StartAngle, arcRR.EndAngle);

                endpt = pt1.C > 0 ? arcRR.EndPoint : arcRR.StartPoint;
            }
            else
            {
                // Perpendicular offset of length r, flipped when the first turn is positive; with
                // only two points there is no turn, so the unflipped side and side value -1 are
                // used.
                var dir2 = _lstDirs[0].Rotate90() * r;
                if (_ObjInObj.Count > 0 && _ObjInObj[0] > 0)
                {
                    dir2 = -dir2;
                }

                EmitCorner(_outCorner, r, pt1.To2d(), pt1.To2d() + dir2, _ObjInObj.Count > 0 ? _ObjInObj[0] : -1);
                LineEvent(pt1.To2d() + dir2, pt2.To2d() + dir2);

                endpt = pt2.To2d() + dir2;
            }

            if (_ptsInObject.Count == 2)
            {
                EmitCorner(-_inCorner, r, pt2.To2d(), endpt, -sign);
            }
        }

        void _WorkEndBold(double r, Point2d endpt)
        {
            // Needs at least three points because sign reads the last turn entry; BuildOffset
            // returns earlier on two points.
            PolyPoint pt1 = _ptsInObject[_ptsInObject.Count - 2];
            PolyPoint pt2 = _ptsInObject[_ptsInObject.Count - 1];
            int sign = _ObjInObj[_ObjInObj.Count - 1];

            if (pt1.C != 0)
            {
                if (Sign(pt1.C) != sign)
                {
                    pt1.C = -pt1.C;
                }
                Arc2d? arc = Arc2d.CreatorArc(pt1.To2d(), pt2.To2d(), pt1.C);
                if (!arc.HasValue)
                {
                    return;
                }
                Arc2d arcRR = arc.Value;
                arcRR.Radius = arcRR.Radius + r;
                Point2d o = pt1.C > 0 ? arcRR.StartPoint : arcRR.EndPoint;
                Point2d e = pt1.C > 0 ? arcRR.EndPoint : arcRR.StartPoint;
                // A join arc around the segment start bridges from the previous offset end to
                // where this offset begins.
                EmitJoinArc(pt1.To2d(), r, endpt, o, sign);
                ArcEvent(arcRR.Circle, arcRR.StartAngle, arcRR.EndAngle);
                endpt = e;
            }
            else
            {
                var dir2 = _lstDirs[_lstDirs.Count - 1].Rotate90() * r;
                if (_ObjInObj[_ObjInObj.Count - 1] > 0)
                {
                    dir2 = -dir2;
                }

                SegmentLine2d line2 = new SegmentLine2d(pt1.To2d() + dir2, pt2.To2d() + dir2);
                EmitJoinArc(pt1.To2d(), r, endpt, line2.StartPoint, sign);
                LineEvent(line2.StartPoint, line2.EndPoint);
                endpt = line2.EndPoint;
            }

            // The negated corner count makes EmitCorner draw the end cap arc first, then the tick.
            EmitCorner(-_inCorner, r, pt2.To2d(), endpt, -sign);
        }

        internal void BuildOffset()
        {
            if (_ptsInObject.Count < 2)
            {
                return;
            }
            Point2d endPt;
            double width = this.OffsetDistance;
            _WorkFirstBold(width, out endPt);
            if (_ptsInObject.Count == 2) return;

            // Handles segments 1 through Count-3; segment 0 was emitted above and the last segment
            // goes to _WorkEndBold. With four points only i = 1 runs; with three, none.
            for (int i = 1; i < _ptsInObject.Count - 2; i++)
            {
                var pt = _ptsInObject[i];

                // A segment whose two end turns have the same side is offset on that side: as a
                // concentric arc when it has a bulge, otherwise as a parallel line.
                if (pt.C != 0 && _ObjInObj[i - 1] == _ObjInObj[i])
                {
                    int sign = Sign(pt.C);
                    if (sign != _ObjInObj[i - 1]) pt.C = -pt.C;

                    Arc2d? arcRR = Arc2d.CreatorArc(pt.To2d(), _ptsInObject[i + 1].To2d(), pt.C);
                    if (!arcRR.HasValue)
                    {
                        // A failed arc ends the whole build here, so the remaining segments and
                        // the end cap are not emitted.
                        return;
                    }
                    Arc2d arc1 = arcRR.Value;
                    arc1.Radius = arc1.Radius + width;

                    Point2d pp1 = arc1.StartPoint;
                    Point2d pp2 = arc1.EndPoint;
                    // Swapping for a negative bulge puts pp1 at the end where this offset begins.
                    if (pt.C < 0)
                    {
                        Overt.Swap(ref pp1, ref pp2);
                    }

                    EmitJoinArc(pt.To2d(), width, endPt, pp1, _ObjInObj[i - 1]);
                    ArcEvent(arc1.Circle, arc1.StartAngle, arc1.EndAngle);

                    endPt = pp2;
                }
                else if (_ObjInObj[i - 1] == _ObjInObj[i])
                {
                    var dir = _lstDirs[i].Rotate90() * width;
                    if (_ObjInObj[i - 1] > 0)
                    {
                        dir = -dir;
                    }

                    Point2d pp1 = pt.To2d() + dir;

                    PolyPoint ptN = _ptsInObject[i + 1];

                    Point2d pp2 = ptN.To2d() + dir;
                    EmitJoinArc(pt.To2d(), width, endPt, pp1, _ObjInObj[i - 1]);
                    LineEvent(pp1, pp2);

                    endPt = pp2;
                }
                else
                {
                    // The turn side changes across this segment, so the offset crosses over it. aa
                    // is a quarter of the segment, and cc2 has the stretch from pt to the segment
                    // midpoint as its diameter. Its meetings with the width circle cc1 are
                    // therefore points where a line from the midpoint touches cc1.
                    Point2d te = _ptsInObject[i + 1].To2d();
                    Vector2d aa = (te - pt.To2d()) / 4;
                    double lengths = aa.Length();
                    Circle2d cc1 = new Circle2d(pt.To2d(), width);
                    Circle2d cc2 = new Circle2d(pt.To2d() + aa, lengths);
                    var pento = cc2.IntersectPoint(cc1);

                    // When half the segment is not longer than width, the circles meet at most
                    // once, and the offset joins to the midpoint with an arc alone. Example:
                    // length 40 with width 10 gives two meetings; with width 20 they touch once.
                    if (pento == null || pento.Length == 1)
                    {
                        te = pt.To2d() + aa * 2;
                        EmitJoinArc(pt.To2d(), width, endPt, te, _ObjInObj[i - 1]);
                        endPt = te;
                    }
                    else
                    {
                        aa = _lstDirs[i];
                        // Of the two touch points, pento[1] is taken when pento[0] lies on the
                        // side equal to the incoming turn value, otherwise pento[0].
                        Point2d pp1 = (aa.Position(pento[0] - pt.To2d()) == _ObjInObj[i - 1]) ? pento[1] : pento[0];
                        // pp2 mirrors pp1 through the segment midpoint (pp1 + pp2 = pt + te), so
                        // the crossing line passes through the midpoint and touches the width
                        // circle around te.
                        Point2d pp2 = te - (pp1 - pt.To2d());
                        EmitJoinArc(pt.To2d(), width, endPt, pp1, _ObjInObj[i - 1]);
                        LineEvent(pp1, pp2);

                        endPt = pp2;
                    }
                }
            }

            // The last segment and the end cap complete the outline from the running endPt.
            _WorkEndBold(width, endPt);
        }

        internal PolyPoint[] ToPointArray()
        {
            // Degenerate filtered input yields null rather than an empty array; otherwise the
            // filtered points are returned as an array.
            if (_ptsInObject.Count < 2)
            {
                return null;
            }
            return _ptsInObject.ToArray();
        }

        internal bool IsDegenerate
        {
            get { return _ptsInObject.Count < 2; }
        }

        bool isLine
        {
            get { return _ptsInObject.Count == 2 && _ptsInObject[0].C == 1 && _ptsInObject[1].C == 1; }
        }
    }
}
