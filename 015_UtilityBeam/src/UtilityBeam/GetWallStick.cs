/*
 * Turns a set of wall line segments into a point graph and walks that graph to find closed wall
 * outlines. DealLines splits segments where they cross, then makes one GetWallStick per distinct
 * endpoint, holding that point as curPoint and the far end of every segment touching it in ptList.
 * GetWall and GetWall1 start from a stick and repeatedly call GetNext with the direction of the
 * last step, recursing until they reach the first point in pList again. GetNext records the chosen
 * neighbour in delPoint, which DelPoint can later remove from ptList. Two points count as equal
 * when both coordinates differ by less than 5 units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using System.Runtime.CompilerServices;

namespace UtilityBeam
{
    public class GetWallStick
    {
        /// <summary>
        /// 点集
        /// </summary>
        public List<Point2d> ptList;

        /// <summary>
        /// 墙体连接点坐标
        /// </summary>
        public Point2d curPoint;

        /// <summary>
        /// 待删除的点，当出现多线共用端点的时候，选择后续路线优先
        /// </summary>
        public Point2d? delPoint;

        /// <summary>
        /// 无参构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetWallStick()
        {
            ptList = new List<Point2d>();
        }

        /// <summary>
        /// 有参构造函数
        /// </summary>
        /// <param name="pt">当前点</param>
        /// <param name="pts">可能的下一个连接点集</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetWallStick(Point2d pt, IList<Point2d> pts)
        {
            ptList = new List<Point2d>();

            curPoint = pt;
            // ToList copies pts, so later removals through DelPoint leave the caller's collection
            // unchanged.
            ptList = pts.ToList();
        }

        /// <summary>
        /// 移除点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DelPoint()
        {
            // delPoint is only set by GetNext(Vector2d, ...), which resets it to null first, so a
            // search that picks no neighbour leaves nothing to remove.
            if (delPoint != null)
            {
                for (int i = 0; i < ptList.Count; i++)
                {
                    // Matching uses the 5-unit tolerance, so a neighbour within 5 units of
                    // delPoint on both axes counts as the same point.
                    if (IsSamePoint((Point2d)delPoint, ptList[i]))
                        ptList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 获取下一个墙体棒
        /// </summary>
        /// <param name="n">第N个连接点</param>
        /// <param name="list">所有墙体棒集合</param>
        /// <returns>下一个墙体棒</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetWallStick GetNext(int n, List<GetWallStick> list)
        {
            // Throws if n is outside ptList; otherwise returns the first stick in list whose
            // curPoint matches that neighbour within tolerance, or null.
            Point2d dd = ptList[n];
            foreach (var item in list)
            {
                if (IsSamePoint(dd, item.curPoint))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// 获取下一个墙体棒
        /// </summary>
        /// <param name="v">末向量</param>
        /// <param name="list">所有墙体棒集合</param>
        /// <returns>下一个墙体棒</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetWallStick GetNext(Vector2d v, List<GetWallStick> list)
        {
            // v is the direction of the step that arrived at curPoint; a neighbour whose vv nearly
            // cancels v, with (v + vv).Length() below 0.01, is treated as the way back. If v is
            // (1,0) and vv comes out as (-1,0), the sum has length 0.
            double dot = 1.0;
            delPoint = null;
            if (ptList.Count == 0)
            {
                return null;
            }
            else if (ptList.Count == 1)
            {
                // A single neighbour is taken whatever its direction, even when it is the way
                // back, so a dead end leads back to the previous point.
                delPoint = ptList[0];
                return GetPoint(ptList[0], list);
            }
            else if (ptList.Count == 2)
            {
                // With two neighbours, if one is the way back the other is taken with no angle
                // test; if neither is, the general search below decides.
                for (int i = 0; i < ptList.Count; i++)
                {
                    Vector2d vv = (ptList[i] - curPoint).Normal();
                    if ((v + vv).Length() < 0.01)
                    {
                        delPoint = (i == 0) ? ptList[1] : ptList[0];
                        return GetPoint((Point2d)delPoint, list);
                    }
                }
            }

            // General case: skip the way back, keep only neighbours where v % vv is not below
            // -0.0001, and pick the one with the smallest v * vv, which delPoint records.
            for (int i = 0; i < ptList.Count; i++)
            {
                Vector2d vv = (ptList[i] - curPoint).Normal();
                if ((v + vv).Length() < 0.01)
                {
                    continue;
                }

                if (v % vv > -0.0001)
                {
                    double tdot = v * vv;
                    // The strict comparison keeps the earlier neighbour on a tie, and never picks
                    // a candidate whose v * vv is 1.0 or more.
                    if (tdot < dot)
                    {
                        dot = tdot;
                        delPoint = ptList[i];
                    }
                }
            }

            // delPoint is still null when every neighbour was the way back or failed the v % vv
            // test, so no step can be taken.
            if (delPoint != null)
                return GetPoint((Point2d)delPoint, list);
            return null;
        }

        /// <summary>
        /// 获取指定下一个点的坐标
        /// </summary>
        /// <param name="a">当前点坐标</param>
        /// <param name="list">墙体集合</param>
        /// <returns>下一个墙体</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private GetWallStick GetPoint(Point2d a, List<GetWallStick> list)
        {
            foreach (var item in list)
            {
                // The match uses the 5-unit tolerance used elsewhere.
                if (IsSamePoint(a, item.curPoint))
                    return item;
            }
            // Null means the neighbour has no stick of its own in list; GetWall and GetWall1 then
            // skip that pass.
            return null;
        }

        /// <summary>
        /// 对墙体进行打断处理
        /// </summary>
        /// <param name="list">墙体集合</param>
        /// <returns>墙体棒数据</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<GetWallStick> DealLines(List<AcLine2D> list)
        {
            // The bound is re-read on each pass, so pieces appended by splitting are checked
            // against later entries. Split lines are set to null rather than removed, which keeps
            // indices valid.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                    continue;
                Line2d lineI = new Line2d(list[i].Start, list[i].End);

                for (int j = i + 1; j < list.Count; j++)
                {
                    if (list[j] == null)
                        continue;

                    // list[i] is null once line i has been split below, and lineI still describes
                    // the whole old line, so the inner loop stops and its pieces are handled when
                    // the outer loop reaches them.
                    if (list[i] == null)
                        break;
                    Line2d lineJ = new Line2d(list[j].Start, list[j].End);

                    if (lineI.isIntersect(lineJ))
                    {
                        Point2d? inter = lineI.Intersect(lineJ);
                        if (inter == null)
                            continue;

                        // The crossing must lie inside the bounding box of both segments, bounds
                        // included, or it is ignored.
                        if (inter.Value.X < Math.Min(list[j].Start.X, list[j].End.X) ||
                            inter.Value.X > Math.Max(list[j].Start.X, list[j].End.X) ||
                            inter.Value.Y < Math.Min(list[j].Start.Y, list[j].End.Y) ||
                            inter.Value.Y > Math.Max(list[j].Start.Y, list[j].End.Y) ||

                            inter.Value.X < Math.Min(list[i].Start.X, list[i].End.X) ||
                            inter.Value.X > Math.Max(list[i].Start.X, list[i].End.X) ||
                            inter.Value.Y < Math.Min(list[i].Start.Y, list[i].End.Y) ||
                            inter.Value.Y > Math.Max(list[i].Start.Y, list[i].End.Y))
                            continue;

                        // A crossing at an end of line j does not split line j.
                        if (!IsSamePoint(inter.Value, list[j].Start) && !IsSamePoint(inter.Value, list[j].End))
                        {
                            // Example: i from (0,0) to (100,0) and j from (50,-50) to (50,50)
                            // cross at (50,0). j becomes (50,-50)-(50,0) and (50,0)-(50,50), then
                            // i becomes (0,0)-(50,0) and (50,0)-(100,0).
                            AcLine2D l1 = new AcLine2D(list[j].Start, inter.Value);
                            AcLine2D l2 = new AcLine2D(inter.Value, list[j].End);
                            list[j] = null;
                            list.Add(l1);
                            list.Add(l2);
                        }

                        // Line j is split unless the crossing is at one of its ends. Line i is split
                        // only if the crossing is not at one of its own ends.
                        if (IsSamePoint(inter.Value, list[i].Start) || IsSamePoint(inter.Value, list[i].End))
                            continue;
                        AcLine2D l3 = new AcLine2D(list[i].Start, inter.Value);
                        AcLine2D l4 = new AcLine2D(inter.Value, list[i].End);
                        list[i] = null;
                        list.Add(l3);
                        list.Add(l4);
                    }
                }
            }

            // lsum holds each distinct endpoint once under the 5-unit tolerance, so one stick is
            // made per node. The example above gives five sticks, and the one at (50,0) has four
            // neighbours.
            var lsum = new List<Point2d>();
            var ldif = new List<GetWallStick>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                    continue;
                if (lsum == null || lsum.Count == 0 || !IsInList(lsum, list[i].Start))
                {
                    lsum.Add(list[i].Start);
                    ldif.Add(CreateWallStick(list[i].Start, list));
                }
                if (lsum == null || lsum.Count == 0 || !IsInList(lsum, list[i].End))
                {
                    lsum.Add(list[i].End);
                    ldif.Add(CreateWallStick(list[i].End, list));
                }
            }

            return ldif;
        }

        /// <summary>
        /// 判断是否在列表中
        /// </summary>
        /// <param name="list">列表</param>
        /// <param name="a">坐标点</param>
        /// <returns>标志位</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsInList(List<Point2d> list, Point2d a)
        {
            foreach (Point2d item in list)
            {
                // Strict per-axis test: (0,0) and (4.9,4.9) match, but (0,0) and (5,0) do not.
                if (Math.Abs(a.X - item.X) < 5 && Math.Abs(a.Y - item.Y) < 5)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 获取墙体棒
        /// </summary>
        /// <param name="a">墙体坐标点</param>
        /// <param name="list">线的集合</param>
        /// <returns>墙体棒</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private GetWallStick CreateWallStick(Point2d a, List<AcLine2D> list)
        {
            GetWallStick ws = new GetWallStick();
            ws.curPoint = a;
            foreach (var item in list)
            {
                if (item == null)
                    continue;

                // Each non-null segment with an end at a adds its other end, so duplicate segments
                // add the same neighbour more than once.
                if (IsSamePoint(a, item.Start))
                    ws.ptList.Add(item.End);
                else if (IsSamePoint(a, item.End))
                    ws.ptList.Add(item.Start);
            }
            return ws;
        }

        /// <summary>
        /// 判断是否两个点相同
        /// </summary>
        /// <param name="a">第一个点</param>
        /// <param name="b">第二个点</param>
        /// <returns>判断标志位</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSamePoint(Point2d a, Point2d b)
        {
            // Tests a square rather than a circle, so (0,0) and (4,4) match although they are
            // about 5.66 apart.
            if (Math.Abs(a.X - b.X) < 5 && Math.Abs(a.Y - b.Y) < 5)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取墙体
        /// </summary>
        /// <param name="gt">墙体棒</param>
        /// <param name="list">所有墙体棒集合</param>
        /// <param name="pList">墙体点集</param>
        /// <param name="v">方向向量</param>
        /// <param name="linkList">墙体链表</param>
        /// <param name="flag">标志位</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetWall(GetWallStick gt,
                            List<GetWallStick> list,
                            List<Point2d> pList,
                            Vector2d v,
                            LinkedList<GetWallStick> linkList,
                            ref bool flag)
        {
            // pList must already hold the start point at index 0, because each step compares
            // against pList[0]. Each visited stick is appended to linkList and is not removed
            // here.
            linkList.AddLast(gt);
            Point2d d1 = gt.curPoint;
            // Runs once per neighbour of gt, calling GetNext with the same v each time. flag is
            // shared through ref, so a closure found deep in the recursion makes each caller up
            // the chain return true.
            for (int i = 0; i < gt.ptList.Count; i++)
            {
                var item = gt.GetNext(v, list);
                if(item == null)
                    continue;
                Point2d d = item.curPoint;

                if (IsSamePoint(item.curPoint, pList[0]))
                {
                    flag = true;
                    return true;
                }
                else if (flag)
                {
                    return true;
                }

                // List.Contains uses Point2d's own equality rather than the 5-unit tolerance, so
                // only an already-visited point that compares equal ends this branch.
                if (pList.Contains(item.curPoint))
                    return false;
                pList.Add(item.curPoint);

                // The direction of this step becomes v for the next stick, so GetNext there can
                // recognise the way back here.
                Vector2d vt = (d - d1).Normal();
                // The return value is ignored; the result travels back through flag.
                GetWall(item, list, pList, vt, linkList, ref flag);
            }
            return flag;
        }

        /// <summary>
        /// 获取墙体
        /// </summary>
        /// <param name="gt">墙体棒</param>
        /// <param name="list">所有墙体棒集合</param>
        /// <param name="pList">墙体点集</param>
        /// <param name="v">方向向量</param>
        /// <param name="linkList">墙体链表</param>
        /// <returns>墙体</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetWallStick GetWall1(GetWallStick gt,
                                     List<GetWallStick> list,
                                     List<Point2d> pList,
                                     Vector2d v,
                                     LinkedList<GetWallStick> linkList)
        {
            // Follows the same walk as GetWall, but returns the stick that closes the outline, or
            // null when no branch closes.
            linkList.AddLast(gt);
            Point2d d1 = gt.curPoint;
            for (int i = 0; i < gt.ptList.Count; i++)
            {
                var item = gt.GetNext(v, list);
                if (item == null)
                    continue;
                Point2d d = item.curPoint;

                if (IsSamePoint(item.curPoint, pList[0]))
                {
                    return item;
                }

                if (pList.Contains(item.curPoint))
                    return null;
                pList.Add(item.curPoint);

                Vector2d vt = (d - d1).Normal();
                GetWallStick g1 = GetWall1(item, list, pList, vt, linkList);
                // A failed branch clears all of linkList, including sticks recorded before this
                // call.
                if (g1 == null)
                    linkList.Clear();
                else
                    return g1;
            }
            return null;
        }
    }
}
