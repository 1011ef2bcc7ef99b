/*
 * Links selected mid steels to a bottom steel, and top steels to a mid steel, when they lie within
 * a distance from the mChongLianDis expression. It then records the step and rebuilds the list
 * with ReSetList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PillarProject
{
    class LinkChange : ChangeSteel
    {
        internal LinkChange(List<ViewSteelBase> steels, Grand.Pointf pt)
            : base(steels, pt)
        {
        }

        internal override void ChangeSteels()
        {
            RecordStep step = new RecordStep();
            // The expression gets BeamHeight for both TlH and BtH. Bottom steels are recorded but
            // never linked.
            double len = Grand.Exp.Eval(mVariable.mChongLianDis, false, new object[] { "TlH", mRightForm.mEnt.BeamHeight, "BtH", mRightForm.mEnt.BeamHeight });
            for (int i = 0; i < mSteels.Count; i++)
            {
                 mSteels[i].AddToRecord(step);
                 // GetLinkSteel compares squared point distances, so the limit is squared here.
                 double diss =Math.Pow(len,2);
                if (mSteels[i] is ViewSteelBot) continue;
                if (mSteels[i] is ViewSteelMid)
                {
                    ViewSteelBase bot = GetLinkSteel(mSteels[i], mRightForm.mList.mBotJin, diss);
                    if (bot != null)
                    {
                        ((ViewSteelMid)mSteels[i]).DnSteel = (ViewSteelBot)bot;
                    }
                }
                else if (mSteels[i] is ViewSteelTop)
                {
                    ViewSteelBase top = GetLinkSteel(mSteels[i], mRightForm.mList.mJins, diss);
                    if (top != null)
                    {
                        ((ViewSteelMid)top).UpSteel = (ViewSteelTop)mSteels[i];
                    }
                }
            }
            mRecord.Add(step);
            mRightForm.ReSetList();
        }
        /// <summary>
        /// Returns the first steel in array order that has no upper steel and whose squared
        /// distance is below the largest multiple of 25 under len. For example, len 10000 tests j
        /// up to 9975, so a squared distance of 9000 matches. This is the first hit, not
        /// necessarily the nearest.
        /// </summary>
        private ViewSteelBase GetLinkSteel(ViewSteelBase steel, ViewSteelBase[] steels, double len)
        {
            ViewSteelBase link = null;
            if (steels == null)
                return null;
            for (int i = 0; i < steels.Length; i++)
            {
                if (steels[i].GetUpSteel() == null)
                {
                    for (int j = 25; j < len; j += 25)
                    {
                        double dis = j;
                        double v = (steels[i].mVertSteel.Point - steel.mVertSteel.Point).LengthSqrd();
                        if (v < dis)
                        {
                            link = steels[i];
                            dis = v;
                        }
                    }
                    if (link != null)
                        break;
                }
            }
            if (link != null)
            {
                // On a match, the steel's bottom vector points to the linked steel, and its Y
                // becomes the link's Y2 less its entity's Height.
                steel.mBotSteel.mV = link.mVertSteel.PointF - steel.mVertSteel.PointF;
                steel.Y = link.Y2 - link.GetEnt().Height;
            }
            return link;
        }


    }
}
