/*
 * Sets the insertion length ChaLen of each selected steel from a configured expression and adds
 * every changed steel to one step pushed onto mRecord.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PillarProject
{
    class ChaJinChange : ChangeSteel
    {
        internal ChaJinChange(List<ViewSteelBase> steels, Grand.Pointf pt)
            : base(steels, pt)
        {
        }
        internal override void ChangeSteels()
        {
            RecordStep step = new RecordStep();
            for (int i = 0; i < mSteels.Count; i++)
            {
                // Mid and top steels already linked to a lower steel keep their ChaLen and stay
                // out of the step.
                if (mSteels[i] is ViewSteelMid && ((ViewSteelMid)mSteels[i]).DnSteel != null) continue;
                if (mSteels[i] is ViewSteelTop && ((ViewSteelTop)mSteels[i]).DnSteel != null) continue;
                mSteels[i].AddToRecord(step);
                PillarFloor floor = mSteels[i].GetEnt().Floor;
                // ChaLen is Y plus the mChaLen expression, which may use ZJ and the floor's
                // MaoGuLen and LaLen for this JB.
                mSteels[i].ChaLen = mSteels[i].Y + (int)Grand.Exp.Eval(mVariable.mChaLen, false, new object[] { "ZJ", mSteels[i].ZJ, "MaoGuLen", floor.GetMaoGuLength(mSteels[i].JB), "LaLen", floor.GetLaLength(mSteels[i].JB) });
            }
            mRecord.Add(step);
        }
    }
}
