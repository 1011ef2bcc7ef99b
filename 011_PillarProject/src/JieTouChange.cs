/*
 * Applies the joint settings in SetJieTouControl to each selected steel by storing the joint type
 * and computing JieLength from the mLength expression. Every changed steel is added to one step
 * pushed onto mRecord.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PillarProject
{
    class JieTouChange : ChangeSteel
    {
        internal JieTouChange(List<ViewSteelBase> steels, Grand.Pointf pt)
            : base(steels, pt)
        {
        }
        internal override void ChangeSteels()
        {
            RecordStep step = new RecordStep();
            for (int i = 0; i < mSteels.Count; i++)
            {
                mSteels[i].AddToRecord(step);
                Grand.JB_ZJ jb = mSteels[i].JB;
                // For joint types 3, 4 and 5, the diameter given to the expression is the smaller
                // of the steel's own and the one below it. For example, an own ZJ of 25 over a
                // linked lower ZJ of 20 gives 20.
                if (SetJieTouControl.mType == 3 || SetJieTouControl.mType == 4 || SetJieTouControl.mType == 5)
                {
                    if (mSteels[i] is ViewSteelMid)
                    {
                        ViewSteelMid steelv = mSteels[i] as ViewSteelMid;
                        if (steelv.DnSteel != null && steelv.DnSteel.JB.ZJ < jb.ZJ)
                        {
                            jb.ZJ = steelv.DnSteel.JB.ZJ;
                        }
                        // A mid steel with no linked lower steel compares against its OrignJB
                        // instead.
                        if (steelv.DnSteel == null && steelv.OrignJB.ZJ < jb.ZJ)
                        {
                            jb.ZJ = steelv.OrignJB.ZJ;
                        }
                    }
                    else if(mSteels[i] is ViewSteelTop)
                    {
                        ViewSteelTop steelv = mSteels[i] as ViewSteelTop;
                        if (steelv.DnSteel != null && steelv.DnSteel.JB.ZJ < jb.ZJ)
                        {
                            jb.ZJ = steelv.DnSteel.JB.ZJ;
                        }
                    }
                }
                mSteels[i].JieType = SetJieTouControl.mType;
                // The length is computed from the possibly reduced jb, so MaoGuLen also follows
                // the smaller diameter.
                int len = (int)Grand.Exp.Eval(SetJieTouControl.mLength, false, new object[] { "ZJ", jb.ZJ, "MaoGuLen", mSteels[i].Floor().GetMaoGuLength(jb) });
                mSteels[i].JieLength = len;

            }
            mRecord.Add(step);
        }

    }
}
