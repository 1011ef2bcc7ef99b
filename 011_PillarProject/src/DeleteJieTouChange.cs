/*
 * Marks each selected bar with JieType 6 and a JieLength of 0. A bar is left unchanged when the
 * bar above or below already has type 6, or when the bar below has a different JB.ZJ.
 */
using Grand;
using Snowe;
using System.Collections.Generic;

namespace PillarProject {
    class DeleteJieTouChange : ChangeSteel {
        internal DeleteJieTouChange(List<ViewSteelBase> steels,Pointf pt) : base(steels,pt) {

        }
        internal override void ChangeSteels() {
            RecordStep r = new RecordStep();
            for (int i = 0; i < mSteels.Count; i++) {
                // Every bar is recorded before the checks, so the step also holds bars that the
                // checks then skip.
                mSteels[i].AddToRecord(r);
                ViewSteelBase upsteel = mSteels[i].GetUpSteel();
                ViewSteelBase dnsteel = mSteels[i].GetDnSteel();
                if (upsteel != null && upsteel.JieType == 6) { continue; }
                if (dnsteel != null && dnsteel.JieType == 6) { continue; }
                if (dnsteel != null && mSteels[i].JB.ZJ != dnsteel.JB.ZJ) { continue; }
                mSteels[i].JieType = 6;
                mSteels[i].JieLength = 0;
            }
            mRecord.Add(r);
        }
    }
}
