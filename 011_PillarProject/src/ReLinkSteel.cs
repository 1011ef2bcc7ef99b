/*
 * Pairs each top steel with at most one bottom steel. Each top first collects the bottom steels
 * within maxLenght and sorts them by distance. A greedy loop then links whichever top has the
 * closest bottom steel that is still free, and marks that bottom as taken. Bottom steels closer
 * than 5 are bound at once during collection. Results go back through SetDownSteel, which gets
 * null for tops left without a match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PillarProject
{
    /// <summary>
    /// 辅筋模型
    /// </summary>
    internal class DisSteel
    {
        internal IJoinSteel Steel;
        /// <summary>
        /// Set once any top claims this bottom steel; every later candidate search skips it.
        /// </summary>
        internal bool Join;
        /// <summary>
        /// 用户命令链接，显示此双肢箍的线。
        /// </summary>
        internal bool fSelect;
        internal int SelectDis;
        internal DisSteel(IJoinSteel steel)
        {
            // Stays int.MaxValue until a coincident link sets it to 0.
            SelectDis = int.MaxValue;
            Steel = steel;
        }

    }
    /// <summary>
    /// 辅筋链接
    /// </summary>
    internal class ReLinkSteel
    {
        internal IJoinSteel mViewSteel;
        internal DisSteel mLinkSteel;
        internal List<Tuple<DisSteel, int>> mDisSteels;
        /// <summary>
        /// Cursor into mDisSteels, moved forward by Dis past claimed candidates; IsEmpty also reads
        /// it.
        /// </summary>
        private int U;
        internal ReLinkSteel(IJoinSteel steel)
        {
            mDisSteels = new List<Tuple<DisSteel, int>>();
            mViewSteel = steel;
        }

        internal void AddViewSteel(DisSteel j, int maxLenght)
        {
            // A top already bound to a coincident bottom steel accepts no more candidates.
            if (mLinkSteel != null)
            {
                return;
            }

            int dis = (int)(j.Steel.Point - mViewSteel.Point).Length();
            if (dis > maxLenght)
            {
                return;
            }
            if (dis < 5)//当两个基础钢筋重合时发生。
            {
                mLinkSteel = j;
                j.Join = true;
                //用户点击他的时候才显示链接线。
                j.fSelect = true;
                j.SelectDis = 0;
                return;
            }
            // Candidates are stored unsorted here; Join sorts them by distance in its second step.
            mDisSteels.Add(new Tuple<DisSteel, int>(j, dis));
        }
        bool IsEmpty
        {
            get
            {
                // True when nothing was ever recorded, or when the cursor U from Dis has passed
                // the last candidate.
                return (mLinkSteel == null && mDisSteels.Count == 0) || (U >= mDisSteels.Count && mDisSteels.Count > 0);
            }
        }
        int Dis
        {
            get
            {
                // Scanning from U skips claimed candidates on later sorts. If every candidate is
                // claimed, it returns int.MaxValue, which sorts this top to the front so it is
                // handled last.
                for (int i = U; i < mDisSteels.Count; i++)
                {
                    if (!mDisSteels[i].Item1.Join)
                    {
                        U = i;
                        return mDisSteels[i].Item2;
                    }
                }
                return int.MaxValue;
            }
        }
        /// <param name="ChangeDnLength">更新起点的横筋长度</param>
        bool SetJoin(bool ChangeDnLength)
        {
            if (IsEmpty)
            {
                mViewSteel.SetDownSteel(null, ChangeDnLength);
                return false;
            }

            // A coincident link is applied again and returns false, so Join keeps taking from the
            // tail without re-sorting, because no new bottom steel was claimed.
            if (mLinkSteel != null)
            {
                mViewSteel.SetDownSteel(mLinkSteel.Steel, ChangeDnLength);
                mLinkSteel.Join = true;
            }
            else
            {
                for (int i = 0; i < mDisSteels.Count; i++)
                {
                    if (!mDisSteels[i].Item1.Join)
                    {
                        mLinkSteel = mDisSteels[i].Item1;
                        mViewSteel.SetDownSteel(mDisSteels[i].Item1.Steel, ChangeDnLength);
                        mDisSteels[i].Item1.Join = true;
                        // True tells Join that a bottom steel was just claimed, so other tops' Dis
                        // may have changed and the list must be sorted again.
                        return true;
                    }
                }

                if (mLinkSteel == null)
                {
                    mViewSteel.SetDownSteel(null, ChangeDnLength);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 将辅筋正确的链接起来。
        /// </summary>
        /// <param name="ChangeDnLength">更新起点的横筋长度</param>
        internal static void Join(IList<IJoinSteel> top, IList<IJoinSteel> bot, int maxLenght, bool ChangeDnLength)
        {
            List<ReLinkSteel> jt = top.Select(m => new ReLinkSteel(m)).ToList();
            DisSteel[] rj = bot.Select(m => new DisSteel(m)).ToArray();
            //第一步：初始化数据，得到dj到tj所有距离数据。
            for (int j = 0; j < bot.Count; j++)
            {
                for (int i = 0; i < top.Count; i++)
                {
                    jt[i].AddViewSteel(rj[j], maxLenght);
                    // A coincident bottom steel is offered to no further tops.
                    if (rj[j].Join)
                    {
                        break;
                    }
                }
            }
            //第二步：根据离我最近的钢筋距离从小到大排序。
            for (int i = 0; i < top.Count; i++)
            {
                jt[i].mDisSteels.Sort((a, b) => a.Item2.CompareTo(b.Item2));
            }
            //第三步：从那个点到我最近的钢筋越近，他越要优先被撮合。
            while (jt.Count > 0)
            {
                // Sorting descending by Dis puts the top with the nearest free candidate last.
                // Example: A has candidates x at 10 and y at 30, and B has x at 12, so the order
                // is [B, A]. A claims x, B's Dis then becomes int.MaxValue, and B gets null.
                jt.Sort((a, b) => -a.Dis.CompareTo(b.Dis));
                //第四步，先检查尾部，当单次循环后状态会变化，直接退出内部并再次排序
                for (int i = jt.Count - 1; i >= 0; i--)
                {
                    bool k = jt[i].SetJoin(ChangeDnLength);
                    // Every SetJoin call removes its top, matched or not, so the while loop ends
                    // once each top has been handled.
                    jt.RemoveAt(i);
                    if (k) break;
                }
            }
        }
    }
}
