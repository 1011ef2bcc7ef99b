using System.Collections.Generic;
using System.Linq;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// One horizontal bar of a wall in plan: the hook end, the corner points of its run and the
    /// other hook end (HorPoint.GetHorSteels). GetOffsetSteel moves it to a wall face.
    /// </summary>
    class HorSteelWall
    {
        internal List<Point2d> mPts;
        internal int mType;

        internal HorSteelWall(List<HorPoint> pts, int type)
        {
            mPts = pts.Select(p => p.mPoint).ToList();
            mType = type;
        }

        /// <summary>
        /// The same bar moved sideways by dis, to the left of its direction for a positive dis, with
        /// mitred corners (Utilty.GetOffsetPoints); this bar is left as it is.
        /// </summary>
        internal HorSteelWall GetOffsetSteel(int dis)
        {
            List<Point2d> pts = Utilty.GetOffsetPoints(mPts.ToList(), dis);
            return new HorSteelWall(pts.Select(p => new HorPoint(p)).ToList(), mType);
        }
    }
}
