/*
 * Builds one ordered outline polygon from a set of drawing entities. The first constructor breaks
 * polylines and line segments into two-point segments. It then grows a chain from the first
 * segment by attaching any segment that touches the current end or start within a 5.0 tolerance,
 * and merges nearly collinear pieces into one edge. A closing duplicate point is dropped, and the
 * points are rotated so the list begins at the edge lying on the first collected segment. Outline
 * can then be tested for rectangle shape and queried for an axis-aligned side length and its bound
 * start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Grand;
using Snow;

using App.Geometry.Extensions;

namespace OutlineExtraction
{
    internal class OutlineBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal OutlineBuilder(List<Entity> ents)
        {
            this.Outline = new List<Point2d>();
            this.referenceSegment = null;
            List<Point2d[]> pts = new List<Point2d[]>();
            ents.ForEach(delegate (Entity F)
            {
                this.CollectSegments(F, pts);
            });
            this.ChainSegments(pts);
            // A closed loop brings the chain back to its first point, so the last point added
            // duplicates Outline[0] within 5.0 and is removed; an open chain keeps all its points.
            if (this.Outline[0].IsNearlyEqual2d(this.endPoint, 5.0))
            {
                this.Outline.RemoveAt(this.Outline.Count - 1);
            }
            // Rotation reads referenceSegment, which ChainSegments sets from the first segment, so
            // it must run after chaining.
            this.RotateToReferenceSegment();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal OutlineBuilder(List<Entity> ents, int _)
        {
            // This constructor only gathers segments into a local list that is then dropped, so
            // Outline stays empty and referenceSegment null; methods that index Outline depend on
            // the other constructor.
            this.Outline = new List<Point2d>();
            this.referenceSegment = null;
            List<Point2d[]> pts = new List<Point2d[]>();
            ents.ForEach(delegate (Entity F)
            {
                this.CollectSegments(F, pts);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RotateToReferenceSegment()
        {
            Vector2d pod = (this.referenceSegment[1] - this.referenceSegment[0]).Normal();
            // pod is the unit direction of the reference segment; v is pod passed through Rotate90
            // and is used below to measure how far outline points lie from the reference line.
            Vector2d v = pod.Rotate90();
            int num = 0;
            // If no edge qualifies, the loop ends with num equal to Count - 1, so the last point
            // becomes the first.
            for (num = 0; num < this.Outline.Count - 1; num++)
            {
                Vector2d pod2 = (this.Outline[num + 1] - this.Outline[num]).Normal();
                // An edge qualifies when the absolute cosine between it and the reference is at
                // least 0.997 (within about 4.4 degrees, in either orientation) and both its ends
                // lie within 5.0 of the reference start when measured along v.
                if (!(Math.Abs(pod * pod2) < 0.997))
                {
                    double num2 = Math.Abs(v * (this.Outline[num] - this.referenceSegment[0]));
                    double num3 = Math.Abs(v * (this.Outline[num + 1] - this.referenceSegment[0]));
                    if (num2 < 5.0 && num3 < 5.0)
                    {
                        break;
                    }
                }
            }
            // Rotates the list so Outline[num] comes first and order is kept: with points A,B,C,D
            // and num 2 the result is C,D,A,B.
            List<Point2d> list = new List<Point2d>();
            for (int i = num; i < this.Outline.Count; i++)
            {
                list.Add(this.Outline[i]);
            }
            for (int i = 0; i < num; i++)
            {
                list.Add(this.Outline[i]);
            }
            this.Outline = list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsRectangle()
        {
            if (this.Outline.Count != 4)
            {
                return false;
            }
            Vector2d pod = (this.Outline[1] - this.Outline[0]).Normal();
            Vector2d promotonRectangleVector = (this.Outline[1] - this.Outline[2]).Normal();
            double num;
            // The first edge must be within the 0.997 cosine tolerance of the X or Y axis, so a
            // tilted shape is rejected.
            if (!(Math.Abs(pod * Vector2d.XAxis) > 0.997) && !(Math.Abs(pod * Vector2d.YAxis) > 0.997))
            {
                return false;
            }
            // A dot product of at most 0.0001 between the two unit edges that meet at corner 1
            // means a right angle there.
            num = Math.Abs(pod * promotonRectangleVector);
            if (num < -0.0001 || num > 0.0001)
            {
                return false;
            }
            // The second test is at corner 3, using edges 0-3 and 2-3; corners 0 and 2 get no
            // separate test.
            pod = (this.Outline[3] - this.Outline[0]).Normal();
            promotonRectangleVector = (this.Outline[3] - this.Outline[2]).Normal();
            num = Math.Abs(pod * promotonRectangleVector);
            if (num < -0.0001 || num > 0.0001)
            {
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetAxisAlignedSideLength(bool horizontal)
        {
            // Edges 0-1 and 1-2 are tried for an X-aligned side only when horizontal is true. The
            // Y-aligned checks on edges 2-3 and 0-3 run for either flag, so with horizontal true
            // and no X-aligned edge among the first two, a vertical side's length is returned.
            Vector2d vec = this.Outline[1] - this.Outline[0];
            Vector2d normVec = vec.Normal();
            if (horizontal && Math.Abs(Vector2d.XAxis * normVec) > 0.997)
            {
                return GeometryHelpers.RoundToTenth(vec.Length());
            }
            vec = this.Outline[1] - this.Outline[2];
            normVec = vec.Normal();
            if (horizontal && Math.Abs(Vector2d.XAxis * normVec) > 0.997)
            {
                return GeometryHelpers.RoundToTenth(vec.Length());
            }
            vec = this.Outline[3] - this.Outline[2];
            normVec = vec.Normal();
            if (Math.Abs(Vector2d.YAxis * normVec) > 0.997)
            {
                return GeometryHelpers.RoundToTenth(vec.Length());
            }
            vec = this.Outline[3] - this.Outline[0];
            normVec = vec.Normal();
            if (Math.Abs(Vector2d.YAxis * normVec) > 0.997)
            {
                return GeometryHelpers.RoundToTenth(vec.Length());
            }
            // int.MinValue signals that no tested edge matched.
            return int.MinValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Point2d GetBoundStart()
        {
            Bound2d bound2d = new Bound2d(this.Outline);
            return bound2d.Start;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectSegments(Entity e, List<Point2d[]> pts)
        {
            // Polylines give one segment per consecutive vertex pair, and an ISegment2D gives its
            // start and end; any other entity kind adds nothing.
            if (e is IPolyline2D)
            {
                IPolyline2D polyline = (IPolyline2D)e;
                // A closed two-vertex polyline or an open three-vertex polyline contributes no
                // segments.
                if (polyline.Count == 2 && polyline.Colsed || (polyline.Count == 3 && !polyline.Colsed))
                {
                    return;
                }
                int count = polyline.Count;
                for (int i = 0; i < count - 1; i++)
                {
                    pts.Add(new Point2d[]
                    {
                        polyline[i],
                        polyline[i + 1]
                    });
                }
                // A closed polyline also gets the segment from its last vertex back to the first,
                // so four vertices give four segments.
                if (polyline.Colsed)
                {
                    pts.Add(new Point2d[]
                    {
                        polyline[count - 1],
                        polyline[0]
                    });
                }
                return;
            }
            if (e is Snow.ISegment2D)
            {
                Snow.ISegment2D line = (Snow.ISegment2D)e;
                pts.Add(new Point2d[]
                {
                    line.Start,
                    line.End
                });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChainSegments(List<Point2d[]> pts)
        {
            // The first segment seeds the chain and is copied as the reference for
            // RotateToReferenceSegment; its slot is nulled so it is never attached again.
            this.referenceSegment = pts[0].ToArray<Point2d>();
            this.Outline.AddRange(pts[0]);
            this.endPoint = pts[0][1];
            this.startPoint = pts[0][0];
            this.endDirection = (this.Outline[1] - this.Outline[0]).Normal();
            this.startDirection = this.endDirection.R();
            pts[0] = null;
            int num;
            for (num = 1; num < pts.Count; num++)
            {
                if (pts[num] == null)
                {
                    continue;
                }
                // After each attachment num is set to -1, so the loop restarts at index 0, because
                // the moved end or start may now touch a segment skipped earlier. Segments that
                // never touch either end stay in the list and are left out of the outline.
                if (this.ExtendEnd(pts[num]))
                {
                    pts[num] = null;
                    num = -1;
                }
                else if (this.ExtendStart(pts[num]))
                {
                    pts[num] = null;
                    num = -1;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExtendEnd(Point2d[] pts)
        {
            bool touchesFirst = this.endPoint.IsNearlyEqual2d(pts[0], 5.0);
            bool touchesSecond = this.endPoint.IsNearlyEqual2d(pts[1], 5.0);
            // Touching at both points means a degenerate segment near the end; at neither, it does
            // not touch. Either way it is left for another pass.
            if (touchesFirst == touchesSecond)
            {
                return false;
            }
            Vector2d pod = (pts[1] - pts[0]).Normal();
            // A nearly collinear segment is merged: the end moves forward by the farther
            // projection onto endDirection. For endPoint (100,0), direction (1,0) and segment
            // (102,1)-(150,0), the projections are 2 and 50, so endPoint becomes (150,0). A
            // segment that does not reach past the end is still consumed, since true is returned.
            if (Math.Abs(pod * this.endDirection) > 0.997)
            {
                double num = (pts[0] - this.endPoint) * this.endDirection;
                double num2 = (pts[1] - this.endPoint) * this.endDirection;
                num = Math.Max(num, num2);
                if (num > 0.0)
                {
                    this.endPoint += this.endDirection * num;
                    this.Outline[this.Outline.Count - 1] = this.endPoint;
                }
                return true;
            }
            // Otherwise the segment turns a corner: its far point is appended and becomes the new
            // end, and endDirection points from the old end to it.
            Point2d item = touchesFirst ? pts[1] : pts[0];
            Point2d previous = this.endPoint;
            this.Outline.Add(item);
            this.endPoint = item;
            this.endDirection = (item - previous).Normal();
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ExtendStart(Point2d[] pts)
        {
            // Mirrors ExtendEnd at the start of the chain, moving along startDirection and
            // replacing or inserting at index 0.
            bool touchesFirst = this.startPoint.IsNearlyEqual2d(pts[0], 5.0);
            bool touchesSecond = this.startPoint.IsNearlyEqual2d(pts[1], 5.0);
            if (touchesFirst == touchesSecond)
            {
                return false;
            }
            Vector2d pod = (pts[1] - pts[0]).Normal();
            if (Math.Abs(pod * this.startDirection) > 0.997)
            {
                double num = (pts[0] - this.startPoint) * this.startDirection;
                double num2 = (pts[1] - this.startPoint) * this.startDirection;
                num = Math.Max(num, num2);
                if (num > 0.0)
                {
                    this.startPoint += this.startDirection * num;
                    this.Outline[0] = this.startPoint;
                }
                return true;
            }
            Point2d point2d = touchesFirst ? pts[1] : pts[0];
            Point2d previous = this.startPoint;
            this.Outline.Insert(0, point2d);
            this.startPoint = point2d;
            this.startDirection = (point2d - previous).Normal();
            return true;
        }

        /// <summary>
        /// After the first constructor, these are the polygon's points in chain order, starting at
        /// the edge that lies on the reference segment.
        /// </summary>
        internal List<Point2d> Outline;

        /// <summary>
        /// endPoint and startPoint track the two open ends of the chain as it grows; the direction
        /// fields hold the heading of the last edge at each end, which is used for collinear
        /// merging.
        /// </summary>
        private Point2d endPoint;

        private Point2d startPoint;

        private Vector2d endDirection;

        private Vector2d startDirection;

        /// <summary>
        /// Copy of the first collected segment, set in ChainSegments and read only by
        /// RotateToReferenceSegment.
        /// </summary>
        private Point2d[] referenceSegment;
    }
}
