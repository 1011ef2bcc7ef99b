/*
 * Holds a point tagged with a type code and, optionally, start and end points plus a StickEntity,
 * and gives the point's whole-number distances to those two ends.
 */
using System;
using Snow;
using Grand;

namespace PillarProject
{
    internal struct WPoint
    {
        internal Point2d mPoint;

        /// <summary>
        /// 0 形心点。 1旋转点开始。 2旋转点结束，3旋转点完成。
        /// </summary>
        internal int mType;        //0 形心点。 1旋转点开始。 2旋转点结束，3旋转点完成。

        /// <summary>
        /// Both stay null after the two-argument constructor, and then LeftDis and RightDis return
        /// 0.
        /// </summary>
        internal Point2d? mStPoint;
        internal Point2d? mEdPoint;

        internal StickEntity mEnt;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal WPoint(Point2d pt, Int32 tp)
        {
            mPoint = pt;
            mType = tp;
            mStPoint = null;
            mEdPoint = null;
            mEnt = null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal WPoint(Point2d pt, Int32 tp, Point2d st, Point2d ed, StickEntity ent)
        {
            mPoint = pt;
            mType = tp;
            mStPoint = st;
            mEdPoint = ed;
            mEnt = ent;
        }

        /// <summary>
        /// Distance from mPoint to mStPoint, cut toward zero by the Int32 cast; e.g. 12.9 becomes
        /// 12.
        /// </summary>
        internal Int32 LeftDis
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return mStPoint != null ? (Int32)(mStPoint.Value - mPoint).Length() : 0; }
        }
        
        /// <summary>
        /// Same as LeftDis, measured to mEdPoint.
        /// </summary>
        internal Int32 RightDis
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return mEdPoint != null ? (Int32)(mEdPoint.Value - mPoint).Length() : 0; }
        }
    }
}
