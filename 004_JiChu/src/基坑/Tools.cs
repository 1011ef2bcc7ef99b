/*
 * Classifies a 2D point against one or more closed vertex loops by casting a horizontal ray.
 * PointInPolygon passes one shared crossing list to PointIsInside2 for each loop. PointIsInside2
 * also reports hits on an edge, using IsInSegment. The odd or even count of crossings at or right
 * of the point then decides whether it is inside or outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace JiChu.基坑
{
    public static class Tools
    {
        /// <summary>
        /// 判断点是否在线段上
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="ps"></param>
        /// <param name="pe"></param>
        /// <param name="Normal"></param>
        /// <returns></returns>
        public static bool IsInSegment(Point2d pt, Point2d ps, Point2d pe, Vector2d Normal)
        {
            // Normal is the edge direction here, so dis is the point's position along the edge
            // from ps; e.g. ps (0,0), pe (10,0), pt (12,0) gives 12, within 10 + 3, so the result
            // is true.
            double dis = (pt - ps) * Normal;
            if (dis < -3.0 || dis > ((pe - ps) * Normal + 3.0))
                return false;

            return true;
        }


        /// <summary>
        /// 判断点是否在多段线内
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="polys"></param>
        /// <returns>在线上返回0，1在多边形内，-1多边形外</returns>
        public static int PointInPolygon(Point2d pt, IList<Point2d[]> polys)
        {
            // Crossings from every loop are pooled before counting, so a point inside two loops
            // gets an even total and returns -1.
            var pts = new List<Point2d>();
            for (int i = 0; i < polys.Count; i++)
            {
                var re = PointIsInside2(pt, polys[i], pts);
                // Any loop that finds the point on an edge ends the search at once with 0.
                if (re == 0)
                    return 0;
            }

            pts = pts.Where(p => p.X >= pt.X).ToList();
            return pts.Count % 2 == 1 ? 1 : -1;
        }


        /// <summary>
        /// Shared margin for the on-edge distance and the above/below tests; IsInSegment uses its
        /// own fixed 3.0 margin instead.
        /// </summary>
        private static double Tolerance = 1.0;

        /// <summary>
        /// 判断点是否在多段线内 射线法
        /// </summary>
        /// <param name="pts"></param>
        /// <returns></returns>
        public static int PointIsInside2(Point2d pt, IList<Point2d> pList, List<Point2d> pts)
        {
            //射线法

            Line2d line = new Line2d(Vector2d.XAxis, pt);

            for (int i = 0; i < pList.Count; i++)
            {
                int j;
                // The last vertex pairs with the first, so each loop is treated as closed without
                // repeating its start point.
                if (i == pList.Count - 1)
                    j = 0;
                else
                    j = i + 1;

                Point2d ps = pList[i];
                Point2d pe = pList[j];
                Vector2d normal = (pe - ps).Normal();

                // Perpendicular distance from pt to the edge's infinite line; IsInSegment then
                // checks that the point also lies between the edge's ends.
                double dis = Math.Abs((pt - ps) * normal.Rotate90());
                if (dis < Tolerance)
                {
                    if (IsInSegment(pt, ps, pe, normal))
                        return 0;
                }
                else
                {
                    // Edges lying wholly above or wholly below the ray by more than Tolerance
                    // cannot cross it and add nothing.
                    if (ps.Y > pt.Y + Tolerance && pe.Y > pt.Y + Tolerance)
                    { }
                    else if (ps.Y < pt.Y - Tolerance && pe.Y < pt.Y - Tolerance)
                    { }
                    else
                    {
                        Point2d ptr = line.IntersectPoint(new Line2d(normal, ps));

                        double jldd = (ptr - ps) * normal;
                        double sdlj = (pe - ps) * normal;

                        if (jldd < -Tolerance || jldd > (sdlj + Tolerance))
                        { }
                        else
                        {
                            // A hit at an edge end is kept only when both ends are no lower than
                            // pt.Y - 1. A vertex the boundary passes through is then counted once,
                            // a local minimum twice and a local maximum never, which keeps the
                            // parity right.
                            if ((jldd >= -Tolerance && jldd <= Tolerance) || (jldd >= (sdlj - Tolerance) && jldd <= (sdlj + Tolerance)))
                            {
                                double myymm = pt.Y - 1;
                                if (ps.Y >= myymm && pe.Y >= myymm)//收录端点 但是不要连续收两点
                                {
                                    pts.Add(ptr);
                                }
                            }
                            else
                                pts.Add(ptr);
                        }
                    }
                }
            }

            // Reassigning pts changes only this local copy; the caller's list keeps every crossing
            // added, including those left of pt.
            pts = pts.Where(p => p.X >= pt.X).ToList();
            return pts.Count % 2 == 1 ? 1 : -1;
        }


    }


}
