/*
 * Models a slab as a prism whose bottom is the stored outline at mZxis - mHeight and whose top is
 * that outline offset by mOff at mZxis, so a nonzero offset gives sloped sides. GetOffPoints moves
 * every edge by a distance and intersects neighbouring moved edges to get each new corner. It
 * serves both the top outline and GetBaoHuModel, which builds a thicker copy offset by a cover
 * thickness. mFaces joins top and bottom into one side quad per edge plus the two caps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Etable;
using PillarOper;


namespace PillarProject
{
    public class SolidPolygon : SolidData
    {
        public Point2d[] mPts;
        public double mZxis;
        public ushort mHeight;
        public double mOff;
        public SolidPolygon()
        {
            
        }
        //mPts为封板范围线，mZxis为顶部标高，height为层厚，ang为侧边坡度，off为偏移距离
        public SolidPolygon(IList<Point2d> pts, double zxis, int height, double ang, double off=0)
        {
            mPts = pts.ToArray();
            mZxis = zxis;
            // The thickness is stored as ushort, so it must fit in 0 to 65535.
            mHeight = (ushort)height;
            // An explicit offset wins over the slope; the slope is only used when off is 0. For
            // example, height 200 at 45° gives mOff 200, while ang 0 with off 0 leaves mOff at 0.
            if (off==0  &&  ang !=0)
            {
               mOff = height / Math.Tan(ang * Math.PI / 180);
            }
            else
            {
                mOff = off;
            }           
            Opr = 1;
        }

        //变换
        public void Transform(Matrax3d m,Point2d pt,double ang)
        {
            for (int i = 0; i < mPts.Length; i++)
            {
                mPts[i] = m * mPts[i];
            }
            mPointRotate = pt;
            mAngRotate = ang;
        }
        //获取角点
        public override Point3d[] GetBots()
        { 
             return mPts.Select(p=>new Point3d(p.X,p.Y,mZxis-mHeight)).ToArray();
        }
        public override Point3d[] GetTops()
        {
            Point2d[] points = GetOffPoints(mOff);
            return points.Select(p => new Point3d(p.X, p.Y, mZxis)).ToArray();
        }
        /// <summary>
        /// Returns 2n points: the offset top corners first, then the bottom corners in the same
        /// order.
        /// </summary>
        private Point3d[] GetPoints()
        {
            Point2d[] offPts = GetOffPoints(mOff);
            Point3d[] pt2 = mPts.Select(p => new Point3d(p.X, p.Y, mZxis-mHeight)).ToArray();
            Point3d[] pt1 = offPts.Select(p => new Point3d(p.X, p.Y, mZxis)).ToArray();
            Point3d[] ppt = new Point3d[pt1.Length + pt2.Length];//上部每个点都有偏移
            for (int i = 0; i < pt1.Length; i++)
            {
                ppt[i] = pt1[i];
            }
            for (int i = 0; i < pt2.Length; i++)
            {
                ppt[i + pt1.Length] = pt2[i];//将pt2添加在pt1之后
            }
            return ppt;
        }
        //封板范围线各边偏移
        private Point2d[] GetOffPoints(double off)
        {
            Point2d[] pt = new Point2d[mPts.Length];
            for (int i = 0; i < mPts.Length; i++)
            {
                int j = (i == 0 ? (mPts.Length-1) : (i - 1));//前一个点
                int k = (i == mPts.Length - 1 ? 0 : (i + 1));//后一个点
                Vector2d v = mPts[j] - mPts[i];//i号点偏移矢量
                var vec1 = v.Normal().Rotate90();//以i为交点，由j-》i偏移矢量
                Vector2d vb = mPts[i] - mPts[k];//i点和k点， k是i的后一个点
                var vec2 = vb.Normal().Rotate90();//i->k  从i点偏移到k点  line
                // Both v and vb point against the traversal, from i back to j and from k back to
                // i, so vec1 and vec2 turn to the same side and both edges shift the same way. A
                // negative off moves them to the opposite side.
                Point2d p1 = mPts[j] + off * vec1;
                Point2d p2 = mPts[i] + off * vec1;
                Line2d l1 = new Line2d(p1, p2);//j->i偏移的线
                Point2d p3 = mPts[i] + off * vec2;
                Point2d p4 = mPts[k] + off * vec2;
                Line2d l2 = new Line2d(p3, p4);
                // For example, a right-angled corner with off 10 moves 10 along each of its two
                // edge normals.
                Point2d pppt = l1.IntersectPoint(l2);//两条线的交点
                pt[i] = pppt;
            }
            return pt;
        }
        public SolidPolygon GetBaoHuModel(int BaohuCeng)
        {
            // The cover model offsets the outline by the cover, adds the cover to the thickness
            // and passes ang 0 with the current mOff, so the constructor keeps the same top
            // offset.
            Point2d[] pts = GetOffPoints(BaohuCeng);
            return new SolidPolygon(pts, mZxis, mHeight + BaohuCeng, 0,mOff);
        }
        public override List<Face> mFaces
        {
            get
            {
                List<Face> mFace = new List<Face>();
                List<Point3d[]> pts = new List<Point3d[]>();
                Point3d[] mTop = GetTops();
                Point3d[] mBot = GetBots();
                for (int i = 0; i < mTop.Length; i++)
                {
                    Point3d[] pp = new Point3d[4];
                    int j = (i == mTop.Length - 1 ? 0 : i + 1);
                    pp[0] = mBot[i];
                    pp[1] = mBot[j];
                    pp[2] = mTop[j];
                    pp[3] = mTop[i];
                    pts.Add(pp);
                }
                pts.Add(mTop);
                // Reversing the bottom outline gives it the opposite winding to the top, so the
                // two caps face opposite ways.
                Array.Reverse(mBot);
                pts.Add(mBot);
                for (int i = 0; i < pts.Count; i++)
                {
                    Loop lp = new Loop(pts[i], GetFaceNormal(pts[i]));
                    mFace.Add(new Face(new Loop[] { lp }));
                }
                return mFace; 
            }
        }
        private Vector3d GetFaceNormal(Point3d[] pts)
        {
            // Picks the vertex with the smallest X, taking the first one on ties. Such a vertex
            // lies on the outer hull, so the turn formed by its two neighbouring edges follows the
            // loop's winding even for a concave outline.
            int pi = 0;
            double mx = double.MaxValue;
            for(int i = 0; i < pts.Length; i++)
            {
                if(pts[i].X < mx)
                {
                    mx = pts[i].X;
                    pi = i;
                }
            }
            int a = (pi == 0 ? pts.Length - 1 : (pi - 1));
            int b = (pi == pts.Length - 1 ? 0 : (pi + 1));
            Vector3d vec1 = pts[pi] - pts[a];
            Vector3d vec2 = pts[b] - pts[pi];
            return (vec1 % vec2).Normal();
        }
        
    }
}
