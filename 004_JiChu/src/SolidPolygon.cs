/*
 * Models a sloped slab: the outline mPts forms the bottom at z = mZxis - mHeight, and that outline
 * offset by mOff forms the top at z = mZxis. GetPts does the offsetting by shifting every edge and
 * intersecting neighbours, and GetTops, GetLoop and GetBaoHuModel rely on it. mFaces turns the two
 * rings into side quads plus two caps, each loop given a normal from GetMaxPoint.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using Grand;

namespace JiChu
{
    public class SolidPolygon : SolidData
    {

        public Point2d[] mPts;//简化的顶点信息

       
        public double mZxis;//包厚起始z值
        public ushort mHeight;//包厚
        public double mOff;//偏移值

        public SolidPolygon()
        {
           
        }

        public SolidPolygon(IList<Point2d> pts, double zxis, int height, double ang, double off = 0):base()
        {
            this.mPts = pts.ToArray();
         
            this.mZxis = zxis;
            this.mHeight = (ushort)height;
            // An explicit off wins; otherwise ang is read in degrees and turned into a horizontal
            // run of height / tan(ang): for height 100, ang 45 gives 100 and ang 60 about 57.7.
            // With both zero, mOff is 0 and the walls are vertical.
            if (off == 0 && ang != 0)
                this.mOff = height / System.Math.Tan(ang * 0.0174532925199);
            else
                this.mOff = off;

            Opr = 1;
        }


        public override void WriteFile(Snow.SnowFile f)
        {
            base.WriteFile(f);

            // The point count is held in 16 bits, and ReadFile reads the fields back in exactly
            // this order.
            f.WriteUInt16((ushort)mPts.Length);
            for (int i = 0; i < mPts.Length; i++)
            {
                f.WritePoint2d(mPts[i]);
            }

            f.WriteDouble(mZxis);
            f.WriteUInt16(mHeight);
            f.WriteDouble(mOff);
        }

        public override void ReadFile(Snow.SnowFile f)
        {
            base.ReadFile(f);

            int count = f.ReadUInt16();
            mPts = new Point2d[count];
            for (int i = 0; i < count; i++)
            {
                mPts[i] = f.ReadPoint2d();
            }
            mZxis = f.ReadDouble();
            mHeight = f.ReadUInt16();
            mOff = f.ReadDouble();
        }



        #region 模型处理
        public override void Transform(Matrax3d m, Point2d pt, double ang)
        {
            // Stores pt and ang in the SolidData fields; mZxis, mHeight and mOff are left as they
            // are.
            for (int i = 0; i < mPts.Length; i++)
            {
                mPts[i] = m * mPts[i];
            }

            mPointRotate = pt;
            mAngRotate = ang;
        }

        /// <summary>
        /// /获取底
        /// </summary>
        public override Point3d[] GetBots()
        {
            Point3d[] pts = mPts.Select(a => UcsBotPoint(a)).ToArray();

            return pts;
        }

        /// <summary>
        /// 获取顶
        /// </summary>
        public override Point3d[] GetTops()
        {
            // The top is rebuilt from mPts on every call, so Transform needs to move only mPts.
            Point2d[] pts2 = GetPts(mOff);
            Point3d[] pts = pts2.Select(a => TopPoint(a)).ToArray();

            return pts;
        }

      
        
       
        /// <summary>
        /// Returns the offset top ring at mZxis followed by the bottom ring, 2n points for an
        /// n-point outline.
        /// </summary>
        Point3d[] GetLoop()
        {
            Point2d[] topPts = GetPts(mOff);
            Point3d[] pts1 = mPts.Select(c => BotPoint(c)).ToArray();
            Point3d[] pts2 = topPts.Select(d => ClipPoint(d)).ToArray();
            Point3d[] fs = new Point3d[pts1.Length + pts2.Length];
            for (int i = 0; i < pts2.Length; i++) fs[i] = pts2[i];
            for (int i = 0; i < pts1.Length; i++) fs[i + pts2.Length] = pts1[i];

            return fs;
        }

        Point2d[] GetPts(double off)
        {
            // As in PolygonFrame, a positive off moves outward whichever way the outline winds.
            if (new Snow.Polygon(mPts).Area() < 0) off = -off;
            Point2d[] pts1 = new Point2d[mPts.Length];
            for (int i = 0; i < mPts.Length; i++)
            {
                // For vertex i, vec12 and vec22 are the Rotate90 normals of the edges to the
                // previous and from the next vertex; each edge is moved off along its normal and
                // the two moved lines are intersected. With off 0 both lines pass through mPts[i],
                // so the outline comes back unchanged.
                int index1 = i == 0 ? mPts.Length - 1 : i - 1;
                int index2 = i == mPts.Length - 1 ? 0 : i + 1;
                Vector2d vec1 = mPts[index1] - mPts[i];
                vec1 = vec1.Normal();
                Vector2d vec12 = vec1.Rotate90();
                Vector2d vec2 = mPts[i] - mPts[index2];
                vec2 = vec2.Normal();
                Vector2d vec22 = vec2.Rotate90();

                Point2d pt1 = mPts[index1] + off * vec12;
                Point2d pt12 = mPts[i] + off * vec12;
                Line2d line1 = new Line2d(pt1, pt12);

                Point2d pt2 = mPts[i] + off * vec22;
                Point2d pt22 = mPts[index2] + off * vec22;
                Line2d line2 = new Line2d(pt2, pt22);

                Point2d pt = line1.IntersectPoint(line2);

                pts1[i] = pt;
            }

            return pts1;
        }

        public SolidPolygon GetBaoHuModel(int BaohuCeng)
        {
            // Outline and height both grow by BaohuCeng with mZxis unchanged, so the bottom drops
            // by that amount; mOff is passed as off with ang 0, so the top keeps the same inset
            // from the enlarged outline, and the listed SolidData fields are copied across.
            Point2d[] pts1 = GetPts(BaohuCeng);
            return new SolidPolygon(pts1, mZxis, mHeight + BaohuCeng, 0, mOff) { mXJin = this.mXJin, mYJin = this.mYJin, vJ = this.vJ, mMaoGu = this.mMaoGu, mMaoGu2 = this.mMaoGu2, mMaoGu3 = this.mMaoGu3, mMaoGu4 = this.mMaoGu4 ,mShuiPingZhe = this.mShuiPingZhe,mShuiPingZhe2 = this.mShuiPingZhe2,mShuiPingZhe3 = this.mShuiPingZhe3,mShuiPingZhe4 = this.mShuiPingZhe4};
        }

        #endregion

        #region Uc相关
        /// <summary>
        /// UcsBotPoint and BotPoint give the same point at mZxis - mHeight; ClipPoint and TopPoint
        /// likewise both lift to mZxis.
        /// </summary>
        Point3d UcsBotPoint(Point2d a)
        {
            return new Point3d(a.X, a.Y, mZxis - mHeight);
        }

        Point3d ClipPoint(Point2d pt2d)
        {
            return new Point3d(pt2d.X, pt2d.Y, mZxis);
        }

        Point3d BotPoint(Point2d a)
        {
            return new Point3d(a.X, a.Y, mZxis - mHeight);
        }

        Point3d TopPoint(Point2d a)
        {
            return new Point3d(a.X, a.Y, mZxis);
        }
        #endregion
        #region Face


        public override List<Face> mFaces
        {
            get
            {
                List<Face> faces = new List<Face>();

                List<Point3d[]> list = new List<Point3d[]>();
                Point3d[] tops = GetTops();
                Point3d[] bots = GetBots();
                // Side face i runs bots[i], bots[i+1], tops[i+1], tops[i], wrapping the last index
                // to 0; tops and bots have equal length because GetPts keeps the vertex count.
                for (int i = 0; i < tops.Length; i++)
                {
                    Point3d[] pts = new Point3d[4];
                    int index2 = i == tops.Length - 1 ? 0 : i + 1;

                    pts[0] = bots[i];
                    pts[1] = bots[index2];
                    pts[2] = tops[index2];
                    pts[3] = tops[i];

                    list.Add(pts);
                }
                list.Add(tops);
                // Reversing the bottom ring after the sides are built gives the bottom cap the
                // opposite winding to the top cap without changing the side faces.
                Array.Reverse(bots);
                list.Add(bots);
                for (int i = 0; i < list.Count; i++)
                {
                    Loop lp = new Loop(list[i], GetMaxPoint(list[i]));
                    faces.Add(new Face(new Loop[] { lp }));
                }

                return faces;
            }
        }

        /// <summary>
        /// 获取法线ok
        /// </summary>
        /// <param name="pts"></param>
        /// <returns></returns>
        private Vector3d GetMaxPoint(Point3d[] pts)
        {
            // The vertex with the smallest X (the first on ties) lies on the loop's convex hull,
            // so the turn between its incoming and outgoing edges follows the winding of the whole
            // loop; their % product, normalized, is returned.
            int index = 0;
            double x = Double.MaxValue;
            for (int i = 0; i < pts.Length; i++)
            {
                if (pts[i].X < x)
                {
                    x = pts[i].X;
                    index = i;
                }
            }


            int index1 = index == 0 ? pts.Length - 1 : index - 1;
            int index2 = index == pts.Length - 1 ? 0 : index + 1;

            Vector3d vec1 = pts[index] - pts[index1];
            Vector3d vec2 = pts[index2] - pts[index];

            return (vec1 % vec2).Normal();
        }


        #endregion
    }
}
