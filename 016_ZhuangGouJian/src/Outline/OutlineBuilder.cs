/*
 * Chains loose segments taken from polylines and single segments into one ordered boundary
 * polyline held in Points. The first segment seeds the chain; each later segment is attached at
 * the front or back end when exactly one of its endpoints lies within 5 units of that end,
 * extending the end if collinear or adding a vertex otherwise. The constructor then drops a
 * closing duplicate and rotates Points so that an edge on the seed segment's line comes first. The
 * rectangle test and side-length query read Points in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using System.Windows.Forms;
using Snow;

namespace Outline
{
    class OutlineBuilder
    {
        //按边界所有线段都连接成一条折线，不需要顺序
        internal List<Point2d> Points;

        /// <summary>
        /// Ends of the chain: LeftTopPt is Points[0] and RightBottomPt the last point.
        /// RightBottomDir points from the previous vertex toward the last point; LeftTopDir starts
        /// as R() of it and, after an insert, points from the old first point to the new one.
        /// </summary>
        Point2d LeftTopPt;
        Point2d RightBottomPt;
        Vector2d LeftTopDir;
        Vector2d RightBottomDir;

        //2个点表示的边界线
        Point2d[] InsistPartOf2Pts;

        /// <summary>
        /// TryMergePts must run first because it sets the seed segment and both ends that the later
        /// steps read; input yielding no segment fails at pts[0].
        /// </summary>
        internal OutlineBuilder(List<Entity> ents)
        {
            Points = new List<Point2d>();
            InsistPartOf2Pts = null;

            var pts = new List<Point2d[]>();
            ents.ForEach(F => { AddPts(F, pts); });
            TryMergePts(pts);

            // When the chain came round so its last point lies within 5 of the first, that last
            // vertex is a duplicate and is removed.
            if (GeometryExtensions.GeometryHelpers.IsCloseTo2d(Points[0], RightBottomPt, 5))
                Points.RemoveAt(Points.Count - 1);

            InitInsist();
        }
        /// <param name="a">无用</param>
        internal OutlineBuilder(List<Entity> ents, int a)
        {
            Points = new List<Point2d>();
            InsistPartOf2Pts = null;

            var pts = new List<Point2d[]>();
            ents.ForEach(F => { AddPts(F, pts); });
        }
        //把Insist的线段放到首位
        void InitInsist()
        {
            // v2 is the seed line's normal, so v2 · (p − seed start) is p's perpendicular distance
            // from that line.
            var v1 = (InsistPartOf2Pts[1] - InsistPartOf2Pts[0]).Normal();
            var v2 = v1.Rotate90();

            int pos = 0;
            pos = 0;
            for (; pos < Points.Count - 1; ++pos)
            {
                var v3 = (Points[pos + 1] - Points[pos]).Normal();
                // A cosine of 0.997 allows roughly 4.4 degrees between the two directions.
                if (Math.Abs(v1 * v3) < 0.997) //不接近平行
                    continue;
                var d1 = Math.Abs(v2 * (Points[pos] - InsistPartOf2Pts[0]));
                var d2 = Math.Abs(v2 * (Points[pos + 1] - InsistPartOf2Pts[0]));
                // If no edge matches, pos stops at Count − 1 and only the last point moves to the
                // front.
                if (d1 < 5 && d2 < 5)
                    break;
            }

            // Rotation keeps cyclic order; e.g. [A,B,C,D] with the match on C–D, pos = 2, gives
            // [C,D,A,B].
            var t1 = new List<Point2d>();
            for (int i = pos; i < Points.Count; ++i)
                t1.Add(Points[i]);
            for (int i = 0; i < pos; ++i)
                t1.Add(Points[i]);
            Points = t1;
        }
        //刚好4个点，且相邻边都垂直
        internal bool IsRectangle()
        {
            if (Points.Count != 4) return false;

            {
                // Corner 1: edge 0→1 must be nearly horizontal or vertical and orthogonal to edge
                // 2→1 within a cosine of 1e-4.
                var v1 = (Points[1] - Points[0]).Normal();
                var v2 = (Points[1] - Points[2]).Normal();
                //是否足够水平或铅垂
                if (Math.Abs(v1 * Vector2d.XAxis) <= 0.997 && Math.Abs(v1 * Vector2d.YAxis) <= 0.997)
                    return false;

                double v3 = Math.Abs(v1 * v2);
                //是否垂直
                if (v3 < -0.0001 || v3 > 0.0001) return false;
            }

            {
                // Corner 3 is checked for orthogonality only.
                var v1 = (Points[3] - Points[0]).Normal();
                var v2 = (Points[3] - Points[2]).Normal();
                double v3 = Math.Abs(v1 * v2);
                if (v3 < -0.0001 || v3 > 0.0001) return false;
            }

            return true;
        }
        //直角边的或者直的边的长度
        internal int GetAlignedSideLength(bool nzbc)
        {
            {
                var v1 = Points[1] - Points[0];
                var v2 = v1.Normal();
                if (nzbc && Math.Abs(Vector2d.XAxis * v2) > 0.997) return GeometryExtensions.GeometryHelpers.RoundToOneDecimal(v1.Length());
            }

            {
                var v1 = Points[1] - Points[2];
                var v2 = v1.Normal();
                if (nzbc && Math.Abs(Vector2d.XAxis * v2) > 0.997) return GeometryExtensions.GeometryHelpers.RoundToOneDecimal(v1.Length());
            }

            {
                var v1 = Points[3] - Points[2];
                var v2 = v1.Normal();
                if (Math.Abs(Vector2d.YAxis * v2) > 0.997) return GeometryExtensions.GeometryHelpers.RoundToOneDecimal(v1.Length());
            }

            {
                var v1 = Points[3] - Points[0];
                var v2 = v1.Normal();
                if (Math.Abs(Vector2d.YAxis * v2) > 0.997) return GeometryExtensions.GeometryHelpers.RoundToOneDecimal(v1.Length());
            }

            return int.MinValue;
        }

        internal Point2d GetBoundStart()
        {
            var bound = new Bound2d(Points);
            return bound.Start;
        }
        void AddPts(Entity te, List<Point2d[]> pts)
        {
            if (te is IPolyline2D)
            {
                var te2 = te as IPolyline2D;
                // Closed 2-vertex and open 3-vertex polylines add nothing; others become
                // consecutive segments, closed ones plus a last-to-first segment.
                if ((te2.Count == 2 && te2.Colsed) || (te2.Count == 3 && !te2.Colsed))
                    return;

                int cnt = te2.Count;
                for (int i = 0; i < cnt - 1; ++i)
                {
                    pts.Add(new Point2d[2] { te2[i], te2[i + 1] });
                }
                if (te2.Colsed)
                    pts.Add(new Point2d[2] { te2[cnt - 1], te2[0] });
            }
            else if (te is ISegment2D)
            {
                var s = te as ISegment2D;
                pts.Add(new Point2d[2] { s.Start, s.End });
            }
        }
        private void TryMergePts(List<Point2d[]> pts)
        {
            InsistPartOf2Pts = pts[0].ToArray();
            Points.AddRange(pts[0]);

            RightBottomPt = pts[0][1];
            LeftTopPt = pts[0][0];
            RightBottomDir = (Points[1] - Points[0]).Normal();
            LeftTopDir = RightBottomDir.R();
            pts[0] = null;

            // After any attach, i is set to −1 so ++i restarts the scan at 1, since a segment
            // skipped earlier may now touch the new end. Attached entries are nulled so each is
            // used at most once; segments never touching an end stay out of Points.
            for (int i = 1; i < pts.Count; ++i)
            {
                if (pts[i] == null)
                    continue;
                if (TryMergeByRight(pts[i]))
                {
                    pts[i] = null;
                    i = -1;
                }
                else if (TryMergeByTop(pts[i]))
                {
                    pts[i] = null;
                    i = -1;
                }
            }
        }
        private bool TryMergeByRight(Point2d[] pt)
        {
            bool b1 = GeometryExtensions.GeometryHelpers.IsCloseTo2d(RightBottomPt, pt[0], 5);
            bool b2 = GeometryExtensions.GeometryHelpers.IsCloseTo2d(RightBottomPt, pt[1], 5);
            // Both endpoints near the end, or neither, means the segment is not attached here.
            if (b1 == b2) return false;

            var v1 = (pt[1] - pt[0]).Normal();
            // Collinear: the end moves out by the larger positive projection; e.g. end (1000,0),
            // direction (1,0), segment (998,0)–(1500,0) gives −2 and 500, so the end becomes
            // (1500,0). A segment lying back along the chain is consumed with no change.
            if (System.Math.Abs(v1 * RightBottomDir) > 0.997)
            {
                double d1 = (pt[0] - RightBottomPt) * RightBottomDir;
                double d2 = (pt[1] - RightBottomPt) * RightBottomDir;
                d1 = Math.Max(d1, d2);
                if (d1 > 0)
                {
                    RightBottomPt += RightBottomDir * d1;
                    Points[Points.Count - 1] = RightBottomPt;
                }

                return true;
            }
            else
            {
                // The endpoint away from the end becomes the new last vertex and sets the new
                // outward direction.
                var t1 = b1 ? pt[1] : pt[0];
                var t3 = RightBottomPt;
                Points.Add(t1);
                RightBottomPt = t1;
                RightBottomDir = (t1 - t3).Normal();

                return true;
            }
        }
        /// <summary>
        /// Mirror of TryMergeByRight for the front end, replacing or inserting at index 0.
        /// </summary>
        private bool TryMergeByTop(Point2d[] pt)
        {
            bool b1 = GeometryExtensions.GeometryHelpers.IsCloseTo2d(LeftTopPt, pt[0], 5);
            bool b2 = GeometryExtensions.GeometryHelpers.IsCloseTo2d(LeftTopPt, pt[1], 5);
            if (b1 == b2) return false;

            var v1 = (pt[1] - pt[0]).Normal();
            if (Math.Abs(v1 * LeftTopDir) > 0.997)
            {
                double d1 = (pt[0] - LeftTopPt) * LeftTopDir;
                double d2 = (pt[1] - LeftTopPt) * LeftTopDir;
                d1 = Math.Max(d1, d2);
                if (d1 > 0)
                {
                    LeftTopPt += LeftTopDir * d1;
                    Points[0] = LeftTopPt;
                }

                return true;
            }
            else
            {
                var t1 = b1 ? pt[1] : pt[0];
                var t3 = LeftTopPt;
                Points.Insert(0, t1);
                LeftTopPt = t1;
                LeftTopDir = (t1 - t3).Normal();

                return true;
            }
        }
    }
}
