/*
 * Builds a sloped block solid as eight corner points and six planar faces. A base rectangle at
 * mPoint, of size xWidth by yWidth, is widened on each side by element [0] of that side's array to
 * give the bottom outline. It is then widened again by element [2] to give the larger top outline
 * at mPoint.Z, while each bottom corner sits lower by an element [1] height. GetTops and GetBots
 * pass both outlines through the translation mPointRo and the Z rotation mAngRo, and mFaces joins
 * them into four side quads plus top and bottom. GetBaoHuModel derives an inset copy for a cover
 * thickness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using PillarOper;
using Etable;

namespace PillarProject
{
    public class SolidKen : SolidData
    {
        public Point3d mPoint;//牛腿左下角点
        public int xWidth;
        public int yWidth;
        private int[] mLd;//-x方向长、高、斜长
        private int[] mRd;// +x方向长、高、斜长
        /// <summary>
        /// Same three-element layout as mLd, applied to the -y side; mTd below covers the +y side.
        /// </summary>
        private int[] mBd;
        private int[] mTd;
        /// <summary>
        /// Reads only the -x side height; the point-based constructor gives all four sides the same
        /// value.
        /// </summary>
        public int Height { get { return mLd[1]; } }
        public SolidKen()
        {
            mLd = new int[3];
            mRd = new int[3];
            mBd = new int[3];
            mTd = new int[3];
        }
        /// <summary>
        /// Every side gets the same offset, height and run, with the run equal to h / tan(angle)
        /// truncated to int. For example, angle 60 and h 300 give 300 / 1.732 = 173.2, stored as
        /// 173; an angle of exactly 90 is caught by the comparison and gives a run of 0.
        /// </summary>
        public SolidKen(Point2d p1, Point2d p2,double zLevel,int off,int h,int angle)
        {
            mLd = new int[3];
            mRd = new int[3];
            mBd = new int[3];
            mTd = new int[3];
            Bound2d ben = new Bound2d(p1, p2);
            mPoint = new Point3d(ben[0].X, ben[0].Y,zLevel);
            xWidth = (int)ben.Width;
            yWidth = (int)ben.Height;
            mLd[0] = mRd[0] = mBd[0] = mTd[0] = off;
            mLd[1] = mRd[1] = mBd[1] = mTd[1] = h;
            mLd[2] = mRd[2] = mBd[2] = mTd[2] = (int)((angle*Math.PI/180)==(Math.PI/2)?0:(h / Math.Tan(angle * Math.PI / 180)));
            Opr = 1;
        }
        /// <summary>
        /// Replaces the freshly allocated arrays with the caller's arrays, so those arrays are
        /// shared rather than copied. Each must hold offset, height and run at indices 0 to 2.
        /// </summary>
        public SolidKen(Point3d pt, int x, int y,int[] ml,int[] mr,int[] mb,int[] mt)
        {
            mLd = new int[3];
            mRd = new int[3];
            mBd = new int[3];
            mTd = new int[3];
            mPoint = pt;
            xWidth = x;
            yWidth = y;
            mLd=ml;
            mRd=mr;
            mBd=mb;
            mTd=mt;
            Opr = 1;
        }
        /// <summary>
        /// Uses the top outline, which is the wider one whenever the runs are non-negative.
        /// </summary>
        public override Bound2d mBound
        {
            get
            {
                return new Bound2d(GetPointsC());
            }
        }
        //底板位置点
        private Point2d[] GetPointsB()
        {
            // Corners run counterclockwise: 0 lower-left, 1 lower-right, 2 upper-right, 3
            // upper-left. For example, mPoint (0,0), xWidth 400 and all offsets 100 give corner 0
            // at (-100,-100) and corner 1 at (500,-100).
            Point2d[] mPts=new Point2d[4];
            mPts[0] = mPoint.ToPoint2d() - (mLd[0]) * Vector2d.XAxis - (mBd[0]) * Vector2d.YAxis;
            mPts[1] = mPts[0] + (xWidth) * Vector2d.XAxis +((mRd[0] + mLd[0])) * Vector2d.XAxis;
            mPts[2] = mPts[1] + (yWidth) * Vector2d.YAxis + ((mTd[0] + mBd[0])) * Vector2d.YAxis;
            mPts[3] = mPts[0] + (yWidth) * Vector2d.YAxis + ((mBd[0] + mTd[0])) * Vector2d.YAxis;
            return mPts;
        }
        //顶部位置点
        private Point2d[] GetPointsC()
        {
            Point2d[] mPts = GetPointsB();
            // Each corner moves outward along both axes by the runs of its two adjacent sides.
            mPts[0] = mPts[0] - mLd[2] * Vector2d.XAxis - mBd[2] * Vector2d.YAxis;
            mPts[3] = mPts[3] - mLd[2] * Vector2d.XAxis + mTd[2] * Vector2d.YAxis;
            mPts[1] = mPts[1] + mRd[2] * Vector2d.XAxis - mBd[2] * Vector2d.YAxis;
            mPts[2] = mPts[2] + mRd[2] * Vector2d.XAxis + mTd[2] * Vector2d.YAxis;
            return mPts;
        }
        public override Point3d[] GetTops()
        {
            Point3d[] pts = GetPointsC().Select(p => new Point3d(p.X, p.Y, mPoint.Z)).ToArray();//增加矩阵的平移与旋转
            Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(mPointRo.X, mPointRo.Y, 0));
            m *= Matrax3d.CreateRotate(Vector3d.ZAxis, mAngRo);
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = m * pts[i];
            }
            return pts;
        }
        public override Point3d[] GetBots()
        {
            Point3d[] pts = GetPointsB().Select(p => new Point3d(p.X, p.Y, mPoint.Z)).ToArray();//增加矩阵的平移与旋转
            // Each bottom corner drops by one side's height: corner 0 by the -x height, 1 by the
            // -y height, 2 by the +x height and 3 by the +y height.
            pts[0].Z = pts[0].Z - mLd[1];
            pts[1].Z = pts[1].Z - mBd[1];
            pts[2].Z = pts[2].Z - mRd[1];
            pts[3].Z = pts[3].Z - mTd[1];
            Matrax3d m = Matrax3d.CreateTranslated(new Vector3d(mPointRo.X, mPointRo.Y, 0));
            m *= Matrax3d.CreateRotate(Vector3d.ZAxis, mAngRo);
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = m * pts[i];
            }
            return pts;
        }
        private double[] GetPianYi(int BaoHuCeng)
        {
            // Per side, in the order -x, +x, -y, +y, the inset is cover × tan(half the slope
            // angle), or the full cover when the run is 0. For example, h 300 with run 300 is a
            // 45° slope, and cover 25 gives 25 × tan 22.5° ≈ 10.4.
            return new double[] { mLd[2]==0?BaoHuCeng:Math.Tan(Math.Atan((double)mLd[1]/(double)mLd[2])/2)*BaoHuCeng, mRd[2] == 0 ? BaoHuCeng : Math.Tan(Math.Atan((double)mRd[1] / (double)mRd[2]) / 2) * BaoHuCeng, mBd[2] == 0 ? BaoHuCeng : Math.Tan(Math.Atan((double)mBd[1] / (double)mBd[2]) / 2) * BaoHuCeng, mTd[2] == 0 ? BaoHuCeng : Math.Tan(Math.Atan((double)mTd[1] / (double)mTd[2]) / 2) * BaoHuCeng };
        }
        /// <summary>
        /// Keeps the same corner point and widths and shrinks each side's offset by its inset. The
        /// height is lowered by the cover, and each run is recomputed so the slope h/run is
        /// unchanged. For example, offset 100, h 300, run 300 and cover 25 give offset 89, h 275
        /// and run 275.
        /// </summary>
        public SolidKen GetBaoHuModel(int BaoHuCeng)
        {
            double[] PianYi = GetPianYi(BaoHuCeng);
            Point3d pt=new Point3d(mPoint.X, mPoint.Y, mPoint.Z);
            
            double x=(double)xWidth;
            double y=(double)yWidth;
            int offlb = (int)(mLd[0] - PianYi[0]);
            int offrd = (int)(mRd[0] - PianYi[1]);
            int offbd = (int)(mBd[0] - PianYi[2]);
            int offtd = (int)(mTd[0] - PianYi[3]);
            // Only the -x height is used, and the result is applied to all four sides.
            ushort h = (ushort)(mLd[1] - BaoHuCeng);
            
            int[] helds = new int[4];
            // A zero run makes k infinite, so the new run h / k becomes 0 and a vertical side
            // stays vertical.
            double k1 = (double)mLd[1] / (double)mLd[2];
            double k2 = (double)mRd[1] / (double)mRd[2];
            double k3 = (double)mBd[1] / (double)mBd[2];
            double k4 = (double)mTd[1] / (double)mTd[2];
            helds[0] = (int)(h / k1);
            helds[1] = (int)(h / k2);
            helds[2] = (int)(h / k3);
            helds[3] = (int)(h / k4);
            int[] mleft=new int[]{offlb,h,helds[0]};
            int[] mright = new int[] { offrd, h, helds[1] };
            int[] mbot = new int[] { offbd, h, helds[2] };
            int[] mtop = new int[] { offtd, h, helds[3] };
            // Copies the rotation state so the derived solid is placed the same way as this one.
            return new SolidKen(pt, (int)x, (int)y, mleft, mright, mbot, mtop) { mPointRotate = mPointRotate, mAngRotate = mAngRotate, mPointRo = mPointRo, mAngRo = mAngRo };
        }       
        public override List<Face> mFaces 
        {
            get
            {
                List<Face> mFace = new List<Face>();
                List<Point3d[]> pts = new List<Point3d[]>();
                Point3d[] mTop = GetTops();
                Point3d[] mBot = GetBots();
                // Side face i joins bottom corners i and i+1 to the matching top corners, wrapping
                // the last edge back to corner 0.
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
                // The bottom outline is reversed so its loop runs opposite to the top and its
                // normal points the other way.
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
            // The normal comes from the first two edges meeting at pts[1], combined with %.
            Vector3d vec1 = pts[1] - pts[0];
            Vector3d vec2 = pts[2] - pts[1];
            return (vec1 % vec2).Normal();
        }
    }
}
