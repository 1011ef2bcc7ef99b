/*
 * Builds a chain of plan points linked through Next and Prev, splits it into runs where
 * consecutive segment directions turn, and wraps each run as a HorSteelWall. CreateHorLoop must
 * run first, because SetNext is what fills Normal and the links that GetHorSteels walks. Each run
 * has an extra point added at each end, offset by gouLen by GetWanGouPoint.
 */
using System.Collections.Generic;
using Grand;

namespace PillarProject
{
    //用于定义围护墙平面转角或沟槽位置
    class HorPoint
    {
        public Point2d mPoint;
        public HorPoint Next;
        public HorPoint Prev;
        public Vector2d Normal;

        public HorPoint(Point2d pt)
        {
            this.mPoint = pt;
        }

        /// <summary>
        /// Links both directions and stores this point's segment direction, so a point's Normal
        /// describes the segment leaving it; a tail point never gets one.
        /// </summary>
        void SetNext(HorPoint hp)
        {
            this.Next = hp;
            hp.Prev = this;
            this.Normal = (hp.mPoint - this.mPoint).Normal();
        }

        public static HorPoint CreateHorLoop(IList<HorPoint> pts)
        {
            // Links only consecutive entries, so the last point's Next stays null and the walk in
            // GetHorSteels ends there.
            for (int i = 0; i < pts.Count - 1; i++)
                pts[i].SetNext(pts[i + 1]);

            return pts[0];
        }

        //root为环的一个端点
        public List<HorSteelWall> GetHorSteels(int gouLen)
        {
            HorPoint hp = this;

            List<HorSteelWall> hswalls = new List<HorSteelWall>();
            List<HorPoint> hpts = new List<HorPoint>();
            while (hp != null)
            {
                hpts.Add(hp);
                HorPoint hpNext = hp.Next;
                if (hpNext == null)
                    break;

                if (hp.Normal % hpNext.Normal < -0.01)
                {
                    // The turning point closes this run and, once hp moves to it, also opens the
                    // next run, so adjacent walls share it.
                    hpts.Add(hpNext);
                    var hpLst = this.GetWanGouPoint(hpts, gouLen);
                    HorSteelWall hw = new HorSteelWall(hpLst, 1);
                    hswalls.Add(hw);
                    hpts.Clear();
                }

                hp = hpNext;
            }

            // Flushes the points after the last turn, including the tail.
            if (hpts.Count > 0)
            {
                var hpLst = this.GetWanGouPoint(hpts, gouLen);
                HorSteelWall hw = new HorSteelWall(hpLst, 1);
                hswalls.Add(hw);
            }

            return hswalls;
        }

        List<HorPoint> GetWanGouPoint(List<HorPoint> horPoints, int gouLen)
        {
            List<HorPoint> pts = new List<HorPoint>();
            // A single point is returned unchanged, with no offset points.
            if (horPoints.Count < 2)
                return horPoints;

            Vector2d vExt = horPoints[0].Normal.Rotate90();
            Point2d ptExt = horPoints[0].mPoint + vExt * (double)gouLen;
            HorPoint hpLeft = new HorPoint(ptExt);

            pts.Add(hpLeft);
            pts.AddRange(horPoints);

            // Uses Prev because the tail point's own Normal was never set by SetNext.
            Vector2d vEnd = horPoints[horPoints.Count - 1].Prev.Normal.Rotate90();
            Point2d ptEnd = horPoints[horPoints.Count - 1].mPoint + vEnd * (double)gouLen;
            HorPoint hpRight = new HorPoint(ptEnd);

            pts.Add(hpRight);
            return pts;
        }
    }
}
