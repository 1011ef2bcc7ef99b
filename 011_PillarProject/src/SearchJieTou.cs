/*
 * Builds a table of LinkViewSteelTwo groups keyed by grade and diameter, then answers height
 * queries against it. CreateTable must run first: it fills rows 0-4 of the static SerTable and
 * keeps the first group seen for each key. FindBotGou and FindJieTou map a JB_ZJ to a table cell
 * and pick the floor entry that covers a height. When no exact entry exists, FindJieTou falls back
 * to a nearby stored diameter or to the floor grid's defaults.
 */
using System;
using System.Collections.Generic;
using Grand;
using PillarOper;
namespace PillarProject
{
    /// <summary>
    /// 查找节头类
    /// </summary>
    class SearchJieTou
    {
        internal class JieTouItem
        {
            internal LinkViewSteelTwo mSteel;
            internal JieTouItem(LinkViewSteelTwo st)
            {
                mSteel = st;
            }
            /// <summary>
            /// Returns the first floor in mSteels[0] whose top (mFloorLevel + mFloorHeight) is
            /// above yVal + 10, or the last floor if none is. For example, with floors 0+3000 and
            /// 3000+3000 and yVal 2995, the test value 3005 misses the first top, so the second
            /// floor is returned.
            /// </summary>
            internal LinkViewSteel FineViewSteel(int yVal)
            {
                int yValue = yVal + 10;
                int n = mSteel.mSteels[0].mSteels.Count - 1;
                for (int i = 0; i < mSteel.mSteels[0].mSteels.Count; i++)
                {
                    if (yValue < mSteel.mSteels[0].mSteels[i].mFloorLevel + mSteel.mSteels[0].mSteels[i].mFloorHeight)
                    {
                        n = i;
                        break;
                    }
                }
                return mSteel.mSteels[0].mSteels[n];
            }

            /// <summary>
            /// Uses an offset of 100 and takes the same floor index from mSteels[1], so that list
            /// needs at least as many floors as mSteels[0]. Each length is the list's mY minus its
            /// own floor level.
            /// </summary>
            internal FloorJieTou FineJieTou(int yVal)
            {
                int yValue = yVal + 100;
                int n = mSteel.mSteels[0].mSteels.Count - 1;
                for (int i = 0; i < mSteel.mSteels[0].mSteels.Count; i++)
                {
                    if (yValue < mSteel.mSteels[0].mSteels[i].mFloorLevel + mSteel.mSteels[0].mSteels[i].mFloorHeight)
                    {
                        n = i;
                        break;
                    }
                }
                LinkViewSteel ft = mSteel.mSteels[0].mSteels[n];
                LinkViewSteel fb = mSteel.mSteels[1].mSteels[n];
                FloorJieTou rt = new FloorJieTou()
                {
                    Type = (byte)ft.mJieType,
                    mLenTxt = ft.mJieLenTxt,
                    mDiameters = new int[] { (int) ft.mJb.ZJ },
                    mLowLength = (ft.mY - ft.mFloorLevel).ToString(),
                    mHighLength = (fb.mY - fb.mFloorLevel).ToString(),
                    mFloorLevel = ft.mFloorLevel
                };
                return rt;
            }
        }

        /// <summary>
        /// The row is the grade byte minus 1 and the column is the diameter. Only rows 0-4 are
        /// allocated, each 100 wide, so higher grades find a null row.
        /// </summary>
        internal static JieTouItem[][] SerTable = new JieTouItem[10][];

        /// <summary>
        /// Each call replaces rows 0-4 with empty arrays before filling them. mSameSteels groups
        /// get their own cells, and keys that are out of range or already taken are skipped.
        /// </summary>
        internal static void CreateTable(List<LinkViewSteelTwo> list)
        {
            for (int i = 0; i < 5; i++)
            {
                SerTable[i] = new JieTouItem[100];
            }
            for (int i = 0; i < list.Count; i++)
            {
                int ind = (int)(list[i].mJb.ZJ);
                int ind2 = (list[i].mJb.JB).ToByte() - 1;
                if (ind2 >= 0 && ind2 < 5 && ind < 100 && SerTable[ind2][ind] == null)
                    SerTable[ind2][ind] = new JieTouItem(list[i]);
                if (list[i].mSameSteels.Count > 0)
                {
                    for (int j = 0; j < list[i].mSameSteels.Count; j++)
                    {
                        ind = (int)(list[i].mSameSteels[j].mJb.ZJ);
                        ind2 = (list[i].mSameSteels[j].mJb.JB).ToByte() - 1;
                        if (ind2 >= 0 && ind2 < 5 && ind < 100 && SerTable[ind2][ind] == null)
                            SerTable[ind2][ind] = new JieTouItem(list[i].mSameSteels[j]);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for grade byte 0, for unallocated rows and for empty cells.
        /// </summary>
        internal static int? FindBotGou(int yValue, JB_ZJ jb)
        {
            int ind = (int)(jb.ZJ);
            int ind2 = (jb.JB).ToByte() - 1;
            if (ind2 == -1)
                return null;
            JieTouItem item = null;
            if (SerTable[ind2] != null)
                item = SerTable[ind2][ind];
            if (item == null)
                return null;
            return item.FineViewSteel(yValue).BotGou;
        }
        internal static FloorJieTou FindJieTou(int yValue, JB_ZJ jb)
        {
            int ind = (int)(jb.ZJ);
            int ind2 = (jb.JB).ToByte() - 1;
            if (ind2 == -1)
                return new FloorJieTou() { mHighLength = PillarForm.FloorGridView.mChangZhuang.ToString(), mLowLength = PillarForm.FloorGridView.mDuanZhuang.ToString() }; ;
            JieTouItem item = null;
            if (SerTable[ind2] != null)
                item = SerTable[ind2][ind];
            // Scans the row upward, and the first stored diameter larger than the request wins. If
            // none is larger, item ends at the largest smaller one: with items at 18 and 25, a
            // request for 20 returns the joint for 25, and so does a request for 28.
            if (item == null)
            {
                if (SerTable[ind2] != null)
                {
                    JieTouItem[] items = SerTable[ind2];
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (items[i] != null)
                        {
                            item = items[i];
                            if (items[i].mSteel.mJb.ZJ > ind)
                            {
                                return item.FineJieTou(yValue);
                            }
                        }
                    }
                }
                // Reached only for an empty or unallocated row. The floor grid's entry for this
                // diameter is preferred over the long and short defaults.
                if (item == null)
                {
                    FloorJieTou reti = PillarForm.FloorGridView.GetUndefineJieTou((int)jb.ZJ);
                    if (reti != null)
                        return reti;
                    reti = new FloorJieTou();
                    reti.mHighLength = PillarForm.FloorGridView.mChangZhuang.ToString();
                    reti.mLowLength = PillarForm.FloorGridView.mDuanZhuang.ToString();
                    return reti;
                }
            }
            return item.FineJieTou(yValue);
        }
    }
}
