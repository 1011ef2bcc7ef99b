/*
 * Wraps a DiXingBase as an Entity whose drawing is handed to its Draw3D, and builds a ViewShuiGou
 * by filling its four side arrays (offset, height, horizontal run) from two corner points, a
 * height and an angle.
 */
using System;
using System.Windows.Forms;
using Snow;
using Grand;


namespace PillarProject
{
    /// <summary>
    /// 代表3维显示的三维模型
    /// </summary>
    class Frustrum3D : Entity
    {
        DiXingBase mFru;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fru">三维显示参数</param>
        internal Frustrum3D(DiXingBase fru)
        {
            mFru = fru;
        }

        public override void Draw(Geometry g)
        {
            mFru.Draw3D(g);
        }
    
    }

    class ViewShuiGou : ViewFrustrum
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        internal ViewShuiGou()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        internal ViewShuiGou(Point2d p1, Point2d p2,
                             int off,int h,int angle,int lev,
                             int banhou
            )
        {
            mLevel = lev;
            Bound2d tBound = new Bound2d(p1, p2);
            mPoint = tBound[0];
            xWidth = (int)tBound.Width;
            yWidth = (int)tBound.Height;
            mLd[0] = mRd[0] = mBd[0] = mTd[0] = off;
            mLd[1] = mRd[1] = mBd[1] = mTd[1] = h;
            // Angles above 91 are stored unchanged in slot 2; otherwise slot 2 becomes the run h /
            // tan(angle), e.g. h=100 with angle 45 gives 100, with angle 60 gives (int)57.7 = 57.
            if (angle > 91)
            {
                mLd[2] = mRd[2] = mBd[2] = mTd[2] = angle;
            }
            else
            {
                mLd[2] = mRd[2] = mBd[2] = mTd[2] = (int)(h / Math.Tan((double)angle * Math.PI / 180.0));
            }
            // Left and right are then overridden with zero offset and a run of h / tan(90°), which
            // in double arithmetic truncates to 0, so only bottom and top keep the slope.
            mLd[0] = mRd[0] = 0;
            mLd[2] = mRd[2] = (int) ( h / Math.Tan((double)90 * Math.PI / 180.0));
            mBanHou = banhou;
        }

    }
}
