/*
 * Describes a vertical prism clip solid, a 2D outline extruded between the integer heights mZ1 and
 * mZ2. Transform moves the outline and records a point and angle, which GetBots and GetTops apply
 * with negated sign to the 3D corners. GetBaoHuModel builds a larger clip by shifting every edge,
 * and WriteFile and ReadFile store the outline and heights after the base data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace JiChu
{
    public class SolidClip : SolidData
    {
        Point2d[] mPts2d;
        int mZ1;
        int mZ2;

        public SolidClip()
        {
           
        }

        public SolidClip(IList<Point2d> pts,int z1,int z2):base()
        {
            this.mPts2d = pts.ToArray();
            this.mZ1 = z1;
            this.mZ2 = z2;

            Opr = 2;
        }

        public override Bound2d mBound
        {
            get
            {
                return new Bound2d(mPts2d);
            }
        }

        /// <summary>
        /// /获取底
        /// </summary>
        public override Point3d[] GetBots()
        {
            // Bottom corners sit at z = mZ1; each is then mapped by a rotation of -mAngRotate
            // about Z combined with a translation by -mPointRotate, both set by Transform.
            Point3d[] pts = mPts2d.Select(a => BotPoint(a)).ToArray();


            Matrax3d m = Matrax3d.CreateRotate(Vector3d.ZAxis, -mAngRotate);
            m *= Matrax3d.CreateTranslated(new Vector3d(-mPointRotate.X, -mPointRotate.Y, 0));
            for (int i = 0; i < pts.Length; i++) pts[i] = m * pts[i];
            return pts;
        }

        /// <summary>
        /// 获取顶
        /// </summary>
        public override Point3d[] GetTops()
        {
            // Same mapping as GetBots with corners at z = mZ2, so tops and bots stay aligned index
            // by index.
            Point3d[] pts = mPts2d.Select(a => TopPoint(a)).ToArray();

            Matrax3d m = Matrax3d.CreateRotate(Vector3d.ZAxis, -mAngRotate);
            m *= Matrax3d.CreateTranslated(new Vector3d(-mPointRotate.X, -mPointRotate.Y, 0));

            for (int i = 0; i < pts.Length; i++) pts[i] = m * pts[i];

            return pts;
        }

        public override void WriteFile(Snow.SnowFile f)
        {
            base.WriteFile(f);

            // ReadFile reads back in this same order: base data, Int32 count, points, then mZ1 and
            // mZ2.
            f.WriteInt32(mPts2d.Length);
            for (int i = 0; i < mPts2d.Length; i++)
            {
                f.WritePoint2d(mPts2d[i]);
            }


            f.WriteInt32(mZ1);
            f.WriteInt32(mZ2);
        }

        public override void ReadFile(Snow.SnowFile f)
        {
            base.ReadFile(f);

            int count = f.ReadInt32();
            mPts2d = new Point2d[count];
            for(int i = 0;i<count;i++)
            {
                mPts2d[i] = f.ReadPoint2d();
            }
            mZ1 = f.ReadInt32();
            mZ2 = f.ReadInt32();
        }

        #region 模型处理
        public override void Transform(Matrax3d m, Point2d pt, double ang)
        {
            for (int i = 0; i < mPts2d.Length; i++)
            {
                // Only the 2D outline is transformed; mZ1 and mZ2 keep their values.
                mPts2d[i] = m * mPts2d[i];
            }

            mPointRotate = pt;
            mAngRotate = ang;
        }

        public SolidClip GetBaoHuModel(int BaoHuHei)
        {
            Snow.Polygon polygon = new Snow.Polygon(mPts2d);

            Point2d[] mPts = mPts2d;
            // Reversing when the signed area is negative makes every input run the same way, so
            // the normals below fall on one fixed side of the outline.
            if (polygon.Area() < 0)
            {
                mPts = Enumerable.Reverse(mPts2d).ToArray();
            }


            List<Point2d> list = new List<Point2d>();
            for (int i = 0; i < mPts.Length; i++)
            {
                int index1 = i == mPts.Length - 1 ? 0 : i + 1;
                int index2 = i == 0 ? mPts.Length - 1 : i - 1;
                // vec21 and vec22 are the negated Rotate90 normals of the edges arriving at and
                // leaving point i; each edge is shifted BaoHuHei along its normal and the two
                // shifted lines meet at the new corner. With Rotate90 turning counterclockwise,
                // the square (0,0),(10,0),(10,10),(0,10) with BaoHuHei 2 moves (10,0) to (12,-2).
                Vector2d vec1 = mPts[i] - mPts[index2];
                vec1 = vec1.Normal();
                Vector2d vec21 = -vec1.Rotate90();
                vec1 = mPts[index1] - mPts[i];
                vec1 = vec1.Normal();
                Vector2d vec22 = -vec1.Rotate90();

                Point2d pt1 = mPts[index2] + vec21 * BaoHuHei;
                Point2d pt12 = mPts[i] + vec21 * BaoHuHei;
                Point2d pt2 = mPts[i] + vec22 * BaoHuHei;
                Point2d pt22 = mPts[index1] + vec22 * BaoHuHei;

                Line2d ln1 = new Line2d(pt1,pt12);
                Line2d ln2 = new Line2d(pt2,pt22);

                list.Add( ln1.IntersectPoint(ln2));
            }

            // The new clip keeps the z range and rotation state, and its outline runs in the
            // positive-area order.
            return new SolidClip(list, mZ1, mZ2) { mPointRotate = mPointRotate, mAngRotate = mAngRotate };
        }

        #endregion

        Point3d BotPoint(Point2d a)
        {
            return new Point3d(a.X, a.Y, mZ1);
        }

        Point3d TopPoint(Point2d a)
        {
            return new Point3d(a.X, a.Y, mZ2);
        }
    }
}
