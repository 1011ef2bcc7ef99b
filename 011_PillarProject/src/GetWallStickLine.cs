/*
 * Turns a polyline of wall points into reinforcement wall data for one floor. The constructor
 * reads the floor's stick entities and walks each pair of consecutive points. Each segment's
 * WallLine reports its intersection points and fills a list of the sticks it meets. For tp 1 those
 * results go to GetJuniorWall, which offsets two lines either side of the segment and builds two
 * WallIronSteel bars with hooked ends through GetIronSteels2. Each hook is checked against the
 * touching sticks with IsInter and IsInSegment, and the results collect in mWalls, which GetWalls
 * returns.
 */
using System;
using System.Collections.Generic;
using Snow;
using Grand;

namespace PillarProject
{
    class GetWallStickLine
    {
        /// <summary>
        /// One entry per segment that had intersections; entries can be null, because wallTp is
        /// left null when tp is neither 1 nor 2 and GetMediumWall returns null.
        /// </summary>
        List<WallTypeBase> mWalls;
        internal GetWallStickLine(List<Point2d> pts, PillarFloor floor, 
            List<Entity> dwgEnts, int width, int wangou, int tp, WallListData sp)
        {
            mWalls = new List<WallTypeBase>();
            List<StickEntity> ents = floor.Ents.GetStickEnts();
            // mWalls is filled during construction, so GetWalls returns the finished list as soon
            // as the object exists.
            GetQiangs(pts,floor, ents,dwgEnts, width, wangou,tp, sp);
        }

        internal List<WallTypeBase> GetWalls()
        {
            return mWalls;
        }

        private void GetQiangs(List<Point2d> pts, PillarFloor floor, List<StickEntity> ents, List<Entity> dwgEnts, int width, int wangou, int tp, WallListData sp)
        {
            // Segments run from pts[i] to pts[i+1] and are not closed back to pts[0], so fewer
            // than two points yield no walls.
            for (int i = 0; i < pts.Count - 1; i++)           
            {
                int j = i + 1;
                WallLine wallLine = new WallLine(pts[i], pts[j]);
                // GetInters2 fills sts with the sticks this segment meets; GetIronSteels2 later
                // tests start-side hooks against sts[0] and end-side hooks against sts[1], so it
                // needs at least two entries.
                List<StickEntity> sts = new List<StickEntity>();
                List<WallPoint> wps = wallLine.GetInters2(ents, dwgEnts, width,sts);
                // Segments with no intersection points add nothing to mWalls.
                if (wps != null && wps.Count > 0)
                {
                    WallTypeBase wallTp = null;
                    if(tp == 1)
                    wallTp = GetJuniorWall(wps, width, sts, floor,wangou, sp);
                    else if(tp == 2)
                    wallTp = GetMediumWall(wps, width, sts, floor, wangou, sp);
                    mWalls.Add(wallTp);
                }             
            }
        }

        private FirstWallTypeData GetJuniorWall(List<WallPoint> pws, int width, List<StickEntity> sts, PillarFloor floor, int wangou, WallListData sp)
        {
            WallLine[] wallLines = new WallLine[2];
            // The wall spans from the first to the last intersection point; any points in between
            // do not affect its length.
            Point2d p1 = pws[0].mPoint.Point();
            Point2d p2 = pws[pws.Count - 1].mPoint.Point();
            Vector2d wallGou = p2 - p1;
            Vector2d wallNormal = wallGou.Normal().Rotate90();
            // Each line sits (width - 40) / 2 from the segment, so for width 240 the lines lie 100
            // to either side and 200 apart, each 20 short of half the width.
            Vector2d extendV = ((width - 40) * 0.5) * wallNormal;
            wallLines[0] = new WallLine(p1 - extendV, p2 - extendV);
            wallLines[1] = new WallLine(p1 + extendV, p2 + extendV);
                  
            // Only the bars are derived here; the points, floor and sp pass unchanged into
            // FirstWallTypeData.
            WallIronSteel[] wis = GetIronSteels2(wallLines, sts, wangou);
            return new FirstWallTypeData(sp, "6914", floor, pws, wis);
        }

        private WallTypeBase GetMediumWall(List<WallPoint> pws, int width, List<StickEntity> sts, PillarFloor floor, int wangou, WallListData sp)
        { 
            return null;
        }

        /// <summary>
        /// Builds four points along midLine: Start moved back along Normal by extends[0], Start
        /// itself, End itself, and End moved forward along Normal by extends[1]. They are tagged 1,
        /// 2, 1, 2 in that order.
        /// </summary>
        private List<WallPoint> GetWallPoints(WallLine midLine, double[] extends)
        {
            List<WallPoint> wps = new List<WallPoint>();
            Point2d p1 = midLine.Start - midLine.Normal * extends[0];
            wps.Add(new WallPoint(new PolyPoint(p1),1));

            wps.Add(new WallPoint(new PolyPoint(midLine.Start),2));
            wps.Add(new WallPoint(new PolyPoint(midLine.End),1));

            Point2d p2 = midLine.End + midLine.Normal * extends[1];
            wps.Add(new WallPoint(new PolyPoint(p2), 2));
            return wps;
        }

        /// <summary>
        /// Places one bar on each line, shifted 20 toward the other line through n, with ends
        /// reaching extends minus 50 past Start and End along Normal; for extends[0] = 150, pp1
        /// lies 100 before Start. Each end gets one hook of length wangou at plus or minus π/2. A
        /// hook is flipped when the wangou-long segment from that end, pointing away from the other
        /// line, hits the stick in sts[0] or sts[1].
        /// </summary>
        private WallIronSteel[] GetIronSteels(WallLine[] wallLines, double[] extends, List<StickEntity> sts, int wangou)
        { 
            float[] angs = new float[2];
            Vector2d gou = wallLines[1].Start - wallLines[0].Start;
            Vector2d n = gou.Normal();
            Vector2d wallNormal = wallLines[0].Normal;
            // The sign of wallNormal % n picks which way the hooks turn; the second bar uses the
            // opposite pairing, so the two bars mirror each other.
            if ((wallNormal % n) > 0)
            {
                angs[0] = (float)(Math.PI * 0.5);
                angs[1] = -(float)(Math.PI * 0.5);
            }
            else
            {
                angs[0] = -(float)(Math.PI * 0.5);
                angs[1] = (float)(Math.PI * 0.5);
            }

            Point2d pp1 = wallLines[0].Start + n * 20.0 - wallLines[0].Normal * (extends[0] - 50);
            Point2d pp2 = wallLines[0].End + n * 20.0 + wallLines[0].Normal * (extends[1] - 50);

            WallIronSteel wis1 = new WallIronSteel(pp1, pp2);
            wis1.SetLeft(new int[] { wangou }, new float[] { angs[0] });
            wis1.SetRight(new int[] { wangou }, new float[] { angs[1] });
            if (IsInter(pp1, -n, wangou, sts[0]))
            {
                wis1.LeftEnd.Angs[0] = -wis1.LeftEnd.Angs[0];
            }
            if (IsInter(pp2, -n, wangou, sts[1]))
            {
                wis1.RightEnd.Angs[0] = -wis1.RightEnd.Angs[0];
            }

            Point2d pp3 = wallLines[1].Start - n * 20.0 - wallLines[1].Normal * (extends[0] - 50);
            Point2d pp4 = wallLines[1].End - n * 20.0 + wallLines[1].Normal * (extends[1] - 50);
            WallIronSteel wis2 = new WallIronSteel(pp3, pp4);
            wis2.SetLeft(new int[] { wangou }, new float[] { angs[1] });
            wis2.SetRight(new int[] { wangou }, new float[] { angs[0] });
            if (IsInter(pp3, n, wangou, sts[0]))
            {
                wis2.LeftEnd.Angs[0] = -wis2.LeftEnd.Angs[0];
            }
            if (IsInter(pp4, n, wangou, sts[1]))
            {
                wis2.RightEnd.Angs[0] = -wis2.RightEnd.Angs[0];
            }

            return new WallIronSteel[] { wis1, wis2 };
        }

        /// <summary>
        /// Same layout as GetIronSteels, but with no extends and no 20 shift, so the bars lie on
        /// the offset lines themselves.
        /// </summary>
        private WallIronSteel[] GetIronSteels2(WallLine[] wallLines, List<StickEntity> sts, int wangou)
        {
            float[] angs = new float[2];
            Vector2d gou = wallLines[1].Start - wallLines[0].Start;
            Vector2d n = gou.Normal();
            Vector2d wallNormal = wallLines[0].Normal;
            if ((wallNormal % n) > 0)
            {
                angs[0] = (float)(Math.PI * 0.5);
                angs[1] = -(float)(Math.PI * 0.5);
            }
            else
            {
                angs[0] = -(float)(Math.PI * 0.5);
                angs[1] = (float)(Math.PI * 0.5);
            }

            // Subtracting a negative offset moves Start 50 along Normal, while End moves 50
            // against it, so the two ends are pulled 50 in opposite directions along the wall.
            Point2d pp1 = wallLines[0].Start - wallLines[0].Normal * (-50);
            Point2d pp2 = wallLines[0].End + wallLines[0].Normal * (-50);

            WallIronSteel wis1 = new WallIronSteel(pp1, pp2);
            wis1.SetLeft(new int[] { wangou }, new float[] { angs[0] });
            wis1.SetRight(new int[] { wangou }, new float[] { angs[1] });
            // Hooks on the first bar are tested toward -n, away from wallLines[1]; the start end
            // uses sts[0] and the end uses sts[1].
            if (IsInter(pp1, -n, wangou, sts[0]))
            {
                wis1.LeftEnd.Angs[0] = -wis1.LeftEnd.Angs[0];
            }
            if (IsInter(pp2, -n, wangou, sts[1]))
            {
                wis1.RightEnd.Angs[0] = -wis1.RightEnd.Angs[0];
            }

            Point2d pp3 = wallLines[1].Start - wallLines[1].Normal * (-50);
            Point2d pp4 = wallLines[1].End + wallLines[1].Normal * (-50);
            WallIronSteel wis2 = new WallIronSteel(pp3, pp4);
            wis2.SetLeft(new int[] { wangou }, new float[] { angs[1] });
            wis2.SetRight(new int[] { wangou }, new float[] { angs[0] });
            // The second bar tests toward +n, away from wallLines[0].
            if (IsInter(pp3, n, wangou, sts[0]))
            {
                wis2.LeftEnd.Angs[0] = -wis2.LeftEnd.Angs[0];
            }
            if (IsInter(pp4, n, wangou, sts[1]))
            {
                wis2.RightEnd.Angs[0] = -wis2.RightEnd.Angs[0];
            }

            return new WallIronSteel[] { wis1, wis2 };
        }

        /// <summary>
        /// Reports whether any edge of the stick's shape crosses the hook segment from pt to pt +
        /// normal * len. Each mLines edge is intersected with the infinite Line2d through pt along
        /// normal, and each hit is then checked against the segment; with no hits the result is
        /// false.
        /// </summary>
        private bool IsInter(Point2d pt, Vector2d normal, int len, StickEntity ent)
        {
            Point2d p2 = pt + normal * len;

            List<SideLine2.PointWithLine> pwLines = new List<SideLine2.PointWithLine>();

            Line2d slLine = new Line2d(normal, pt);

            for (int i = 0; i < ent.Shape.mLines.Length; i++)
            {
                List<SideLine2.PointWithLine> pwls = ent.Shape.mLines[i].GetInters(slLine);
                if (pwls.Count > 0)
                {
                    pwLines.AddRange(pwls);
                }
            }

            for (int i = 0; i < pwLines.Count; i++)
            {
                if (IsInSegment(pwLines[i].mPoint, pt, p2,normal))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A hit counts when it lies within 1 of either end, measured along normal, or when the
        /// scalar product of its offsets to the two ends is not positive, meaning it lies between
        /// them. For p1 = (0,0), p2 = (0,100) and a hit at (0,40), (0,40)·(0,-60) = -2400, so the
        /// hit is inside.
        /// </summary>
        private bool IsInSegment(Point2d pInter, Point2d p1, Point2d p2, Vector2d normal)
        {
            if(Math.Abs((pInter - p1) * normal) < 1 || Math.Abs((pInter - p2) * normal) < 1)
            {
                return true;
            }

            if ((pInter - p1) * (pInter - p2) <= 0)
            {
                return true;
            }

            return false;
        }
    }
}
