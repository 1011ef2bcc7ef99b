/*
 * Represents one vertical bar in the left edit view, placed at the source bar's point shifted by
 * an offset and tied to its wall and type. Construction also builds the matching right-view figure
 * through EditRightSteel.GetEditSteelInstance. Clone carries the point and the source bar into a
 * new instance.
 */
using System;
using Grand;
using System.Drawing;
using Forming;
using Snowe;

namespace PillarProject
{
    class EditLeftSteel
    {
        Pointf mPoint;
        ComplexWallType mWall;
        int mType;
        internal VertSteelWall mSteelWall;
        internal EditRightSteel mRightSteel;
        LeftEdit mEditView;

        internal EditLeftSteel()
        {

        }

        internal EditLeftSteel(VertSteelWall steel, ComplexWallType wall,Vectorf vf,int tp,int pos,LeftEdit view)
        {
            // The offset is added to the source point, e.g. (100,50) plus (10,0) gives (110,50).
            mPoint = steel.mPoint + vf;
            mWall = wall;
            mSteelWall = steel;
            mType = tp;
            mEditView = view;
            // pos picks the right-view subclass (0 middle, 1 top, -1 bottom; other values leave
            // mRightSteel null). It must run after mEditView is set, because it reads mOtherEdit
            // from it.
            mRightSteel = EditRightSteel.GetEditSteelInstance(this,0,pos,mEditView.mOtherEdit);
        }

        internal ComplexWallType  Wall
        {
            get { return mWall; }
        }

        internal PillarFloor Floor
        {
            get { return mWall.Floor; }
        }

        internal Pointf Point
        {
            get { return mPoint; }
        }

        internal int Type
        {
            get { return mType; }
            set { mType = value; }
        }

        internal void DrawSteel(Monitor g)
        {
            // Uses whatever colour the caller set last, so array subclasses can colour their bars.
            g.FillCircle(mPoint, 15);
        }

        internal EditLeftSteel Clone()
        {
            EditLeftSteel steel = new EditLeftSteel()
            {
                mPoint = mPoint,
                mSteelWall = mSteelWall,
            };
            return steel;
        }
    }
}
