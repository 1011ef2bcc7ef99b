/*
 * Holds 3D line segments whose endpoints carry a break index, a cut flag and a neighbouring face
 * normal, with helpers for point-to-plane distance, loose point equality, length and a 2D
 * midpoint.
 */
using System;
using Grand;

namespace JiChu
{
    public class GJPoint
    {
        public Point3d Point;
        public int nBreak;
        /// <summary>
        /// 面法向
        /// </summary>
        public Vector3d vLinFace;
        public Boolean fCut;
        public GJPoint(Point3d pt)
        {
            nBreak = -1;
            fCut = false;
            Point = pt;
        }

        /// <summary>
        /// Copies Point, nBreak and vLinFace from p; fCut is not copied and starts false.
        /// </summary>
        public GJPoint(GJPoint p)
        {
            nBreak = -1;
            fCut = false;
            Point = p.Point;
            nBreak = p.nBreak;
            vLinFace = p.vLinFace;

        }

        /// <summary>
        /// Projects the offset from the first point of face[0] onto face.N and takes its absolute
        /// value, which is the distance to the face's plane when N has unit length.
        /// </summary>
        public double GetDist(Face face)
        {
            return Math.Abs((Point - face[0].mPoints[0]) * face.N);
        }

        /// <summary>
        /// Each axis must differ by less than 1 unit, so (0,0,0) matches (0.9,0.9,0.9) but not
        /// (1,0,0).
        /// </summary>
        public bool PointEqual(GJPoint gp)
        {
                return Math.Abs(Point.X - gp.Point.X) < 1
                    && Math.Abs(Point.Y - gp.Point.Y) < 1
                    && Math.Abs(Point.Z - gp.Point.Z) < 1;
        }
    }
    public class GJLine
    {
        /// <summary>
        /// 起始点
        /// </summary>
        public GJPoint St;
        /// <summary>
        /// 终止点
        /// </summary>
        public GJPoint Ed;
        /// <summary>
        /// 起始线
        /// </summary>
        public Boolean fStart = false;
        public int nBreak = -1;
        /// <summary>
        /// Recomputed on each read, so it follows later changes to St or Ed.
        /// </summary>
        public Vector3d vLine { get { return (Ed.Point - St.Point).Normal(); } }
        /// <summary>
        /// 面法向
        /// </summary>
        public Vector3d vFace;
        public JB_2ZJ_JJ mJin;
        public int mMaoGu;
        public int mMaoGu2;
        public int mShuiPingZhe;
        public int mShuiPingZhe2;
        public int type = -1;
        public GJLine(Point3d pt1, Point3d pt2, Vector3d normal)
        {
            St = new GJPoint(pt1);
            Ed = new GJPoint(pt2);
            vFace = normal;
        }

        /// <summary>
        /// Drops Z: only the X and Y of the two endpoints are averaged.
        /// </summary>
        public Point2d MidPoint { get { return new Point2d((St.Point.X + Ed.Point.X) / 2, (St.Point.Y + Ed.Point.Y) / 2); } }


        public override string ToString()
        {
            return (St.Point - Ed.Point).Length().ToString();
        }
        public double GetLength()
        {
            return (St.Point - Ed.Point).Length();
        }
    }
}
