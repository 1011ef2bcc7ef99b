/*
 * Flips the IsGao flag of each ViewSteelMid bar in the selection and sets its Y to the length the
 * floor gives for the new flag. All bars go into one RecordStep that is added to mRecord.
 */
using Grand;
using Snowe;
using System.Collections.Generic;

namespace PillarProject {
    class ChangDuanChange : ChangeSteel {
        internal ChangDuanChange(List<ViewSteelBase> steels,Pointf pt) : base(steels,pt) {

        }
        internal override void ChangeSteels() {
            RecordStep owenrecord = new RecordStep();
            PillarFloor oldfloor = null;
            for (int i = 0; i < mSteels.Count; i++) {
                ViewSteelBase steel = mSteels[i];
                if (!(steel is ViewSteelMid)) { continue; }
                // The floor comes from the list's first element, even when that is not a mid bar.
                // While it is null, each bar is skipped and the lookup is tried again.
                if (oldfloor == null) {
                    oldfloor = mSteels[0].Floor();
                }
                if (oldfloor == null) { continue; }
                // The bar and its flag are recorded before they change, so undo swaps them back.
                steel.AddToRecord(owenrecord);
                owenrecord.Add(steel, "IsGao");
                // Y uses the negated flag before the flag is flipped, so the length matches the
                // bar's new state.
                steel.Y = oldfloor.GetZhuangLength(!steel.IsGao, steel.JB);
                steel.IsGao = !steel.IsGao;
            }
            mRecord.Add(owenrecord);
        }
    }
}
