/*
 * Collects the points where a wall polyline meets sticks and drawing entities, then groups them
 * into a linked loop of stick and wall point data. The constructor gathers WPoints from each
 * segment, merges near-duplicates with RemoveRepeat and converts the result with
 * TransWPointsToWallPointData. GetPointData returns that loop, and GetHorLines turns its points
 * into a HorPoint loop for horizontal steel. GetHorLines relies on the mPointData the constructor
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;
using System.Windows.Forms;

namespace PillarProject
{
    class GetWalls
    {
        /// <summary>
        /// Remembers which kind of group was built last, so type-1 points alternate between opening
        /// a stick and opening a wall.
        /// </summary>
        enum PrevType { Wall, Stick };
        /// <summary>
        /// Thickness passed to every WallPointData.
        /// </summary>
        int mWidth;
        PointData mPointData;

        internal GetWalls(List<Point2d> pts, PillarFloor floor,int width)
        {
            mWidth = width;
            List<Entity> dwgEnts = floor.Ents.GetDwgEnts();
            List<StickEntity> stickEnts = floor.Ents.GetStickEnts();

            List<WPoint> allPoints = new List<WPoint>();
            // Points are appended in segment order, and the grouping below depends on that order.
            for (int i = 0; i < pts.Count - 1; i++)
            {
                int j = i + 1;
                WallLine wallLine = new WallLine(pts[i], pts[j]);
                List<WPoint> wps = wallLine.GetWallInters(stickEnts, dwgEnts, width);
                allPoints.AddRange(wps);
            }
            allPoints = RemoveRepeat(allPoints);
            mPointData = TransWPointsToWallPointData(allPoints);
        }

        internal void GetHorLines(int gouLen)
        {
            List<PolyPoint> pts = mPointData.GetPointsList();
            HorPoint[] horPts = pts.Select(p => new HorPoint(p.Point())).ToArray();
            HorPoint hourLoop = HorPoint.CreateHorLoop(horPts);
            hourLoop.GetHorSteels(gouLen);
        }

        /// <summary>
        /// Keeps the first of any points that match an earlier kept one and preserves order; the
        /// pairwise check takes up to n² comparisons.
        /// </summary>
        private List<WPoint> RemoveRepeat(List<WPoint> allPoints)
        {
            List<WPoint> pts = new List<WPoint>();
            for (int i = 0; i < allPoints.Count; i++)
            {
                bool isEqual = false;
                for (int j = 0; j < pts.Count; j++)
                {
                    if (PointEqual(allPoints[i].mPoint, pts[j].mPoint))
                    {
                        isEqual = true;
                        break;
                    }
                }
                if (!isEqual)
                {
                    pts.Add(allPoints[i]);
                }
            }
            return pts;
        }

        /// <summary>
        /// Points match when both X and Y differ by less than 5, so (0,0) and (4,4) match but (0,0)
        /// and (5,0) do not.
        /// </summary>
        private bool PointEqual(Point2d p1, Point2d p2)
        {
            if (Math.Abs(p1.X - p2.X) < 5 && Math.Abs(p1.Y - p2.Y) < 5)
                return true;
            return false;
        }

        internal PointData GetPointData()
        {
            return mPointData;
        }

        /// <summary>
        /// Walks the points once: a type-1 point opens a group, and the type-0 points after it
        /// become its members. Groups alternate stick, wall, stick, starting with a stick because
        /// pevType starts as Wall. For types 1,0,0,1,0,1 this yields a stick (p0; p1, p2), a wall
        /// (p3; p4) and an end point p5.
        /// </summary>
        internal PointData TransWPointsToWallPointData(List<WPoint> wps)
        {
            List<PointData> pds = new List<PointData>();
            PrevType pevType = PrevType.Wall;
            int i = 0;
            while (i < wps.Count)
            {
                // The last point always becomes EndPointData, even when a group has just taken it
                // as a member.
                if (i == wps.Count - 1)
                {
                    EndPointData endPd = new EndPointData(new PolyPoint(wps[i].mPoint));
                    pds.Add(endPd);
                    break;
                }

                if (wps[i].mType == 1 && pevType == PrevType.Wall)
                {
                     //Stick
                    StickPointData spd = GetStickPointData(wps, ref i);
                    pds.Add(spd);
                    pevType = PrevType.Stick;
                }
                else if (wps[i].mType == 1 && pevType == PrevType.Stick)
                {
                    //Wall
                    WallPointData wpd = GetWallPointData(wps, ref i);
                    pds.Add(wpd);
                    pevType = PrevType.Wall;
                }
                else
                {
                    // Type-0 points with no opening point before them, and points of any other
                    // type, are skipped.
                    i++;
                }
            }

            return PointData.CreateLoop(pds);
        }

        /// <summary>
        /// Advances i past the opening point and its run of type-0 points, leaving i on the next
        /// point that is not type 0 or on the last index. The stick keeps the opening point's
        /// LeftDis and RightDis.
        /// </summary>
        private StickPointData GetStickPointData(List<WPoint> wps, ref int i)
        {
            int tempI = i;
            i++;
            List<PolyPoint> pts = new List<PolyPoint>();
            // The bound check inside the loop stops at the last point; the loop test alone would
            // read past the list.
            while (wps[i].mType == 0)
            {
                pts.Add(new PolyPoint(wps[i].mPoint));
                if (i == wps.Count - 1)
                    break;
                i++;
            }
            return new StickPointData(new PolyPoint(wps[tempI].mPoint), pts.ToArray(),wps[tempI].LeftDis,wps[tempI].RightDis);
        }

        /// <summary>
        /// Same walk as GetStickPointData, but the group becomes a wall of width mWidth.
        /// </summary>
        private WallPointData GetWallPointData(List<WPoint> wps, ref int i)
        {
            int tempI = i;
            i++;
            List<PolyPoint> pts = new List<PolyPoint>();
            while (wps[i].mType == 0)
            {
                pts.Add(new PolyPoint(wps[i].mPoint));
                if (i == wps.Count - 1)
                    break;
                i++;
            }
            return new WallPointData(new PolyPoint(wps[tempI].mPoint), pts.ToArray(),mWidth);
        }
    }
}
