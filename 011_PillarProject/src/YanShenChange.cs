/*
 * Extends the selected steels according to mVariable.mYanShen. Bot and Top set ChaLen or Length
 * from stored distances. Every other value is evaluated per steel as an expression and added to
 * the part nearest the clicked point mPoint. Roof additionally realigns the first ViewGuJin to the
 * lowest Y2 among mJins. All changed steels go into one step pushed onto mRecord.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PillarProject
{
    class YanShenChange : ChangeSteel
    {
        internal YanShenChange(List<ViewSteelBase> steels,Grand.Pointf pt)
            : base(steels,pt)
        {
        }

        internal override void ChangeSteels()
        {
            RecordStep step = new RecordStep();
            for (int i = 0; i < mSteels.Count; i++)
            {
                mSteels[i].AddToRecord(step);
                if (mVariable.mYanShen == "Bot")
                {
                    // ChaLen becomes Y minus mDiXingDis; for example, Y 500 and mDiXingDis 100
                    // give 400. A value of 1 leaves ChaLen as is.
                    if (mSteels[i].mDiXingDis != 1)
                    {
                        int dis = mSteels[i].Y - mSteels[i].ChaLen - mSteels[i].mDiXingDis;
                        mSteels[i].ChaLen += dis;
                    }
                    // BotDis of the first ViewGuJin becomes the largest ChaLen minus Y among
                    // CurJins. With no CurJins the rest is skipped, though the steel stays in the
                    // step.
                    ViewGuJin gj = mRightForm.mList.mGuJins[0];
                    int max = int.MinValue;
                    if (mRightForm.mList.CurJins == null)
                        continue ; 
                    for (int tt = 0; tt < mRightForm.mList.CurJins.Length; tt++)
                    {
                        ViewSteelMid bss = mRightForm.mList.CurJins[tt];
                        int diss = bss.ChaLen - bss.Y;
                        if(diss>max)
                        {
                            max = diss;
                        }
                    }
                    gj.BotDis = max;
                }
                else if (mVariable.mYanShen == "Top")
                {
                    if (mSteels[i].mRoofDis != 1)
                    {
                        // Length becomes entity Height plus mRoofDis minus Y, so the top end lands
                        // at Height plus mRoofDis.
                        int dis = mSteels[i].GetEnt().Height + mSteels[i].mRoofDis - mSteels[i].Y - mSteels[i].Length;
                        mSteels[i].Length += dis;
                    }
                }
                else
                {
                    ViewSteelBase steel = mSteels[i];
                    double len = steel.GetY() - steel.ChaLen;
                    double maxLen = len + steel.Length + steel.ChaLen;
                    double mid = steel.GetY();
                    // The ends lie at GetY() minus ChaLen and GetY() plus Length. Whichever of
                    // bottom, top or middle is nearest mPoint.Y decides whether Length, ChaLen or
                    // Y grows, and ties go to the middle.
                    double dis = mPoint.Y - len;
                    double topDis = maxLen - mPoint.Y;
                    double midDis = Math.Abs(mPoint.Y - mid);
                    if (topDis < dis && topDis < midDis)
                    {
                        mSteels[i].Length  += (int)Grand.Exp.Eval(mVariable.mYanShen, false, new object[] { "Top", steel.ZJ });
                    }
                    else if (dis < topDis && dis < midDis)
                    {
                        mSteels[i].ChaLen  += (int)Grand.Exp.Eval(mVariable.mYanShen, false, new object[] { "Bot", steel.ZJ });
                    }
                    else
                    {
                        mSteels[i].Y  += (int)Grand.Exp.Eval(mVariable.mYanShen, false, new object[] { "Mid", steel.ZJ });
                    }
                }
            }
            if (mVariable.mYanShen == "Roof")
            {
                int maxHeight = int.MaxValue;
               
                for (int i = 0; i < mRightForm.mList.mJins.Length; i++)
                {
                    int temp = mRightForm.mList.mJins[i].Y2;
                    if (temp < maxHeight)
                    {
                        maxHeight = temp;
                    }
                }
                ViewGuJin gj = mRightForm.mList.mGuJins[0];
                // maxHeight holds the lowest Y2. Shifting each mRoofDis by the height change keeps
                // Height plus mRoofDis unchanged; for example, lowest Y2 3000 and Height 3100 give
                // dis -50, so each mRoofDis rises by 50 as Height drops to 3050.
                int dis = maxHeight + 50 - gj.Height;
                for (int i = 0; i < mRightForm.mList.mJins.Length; i++)
                {
                    mRightForm.mList.mJins[i].mRoofDis -= dis;
                }
                gj.Height = maxHeight + 50;
            }
            mRecord.Add(step);

        }
    }
}
