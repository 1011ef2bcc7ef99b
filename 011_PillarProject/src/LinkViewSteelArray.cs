/*
 * Holds a column of LinkViewSteel segments built from a floor grid, stored in reverse of the
 * grid's order and chained so each segment knows its neighbours. The array's x position is pushed
 * down to every segment. Drawing and recording are handed to each segment in turn, with the column
 * number and index. Clone rebuilds the neighbour links among the copied segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PillarProject
{
    class LinkViewSteelArray
    {
        internal List<LinkViewSteel> mSteels;
        int mX;
        internal int mNum;

        internal LinkViewSteelArray()
        {
            mSteels = new List<LinkViewSteel>();
        }

        internal LinkViewSteelArray(int num)
        {
            mSteels = new List<LinkViewSteel>();
            mNum = num;
        }

        internal int TopGou
        {
            // Only the last segment, built from grid[0], gets this value; an empty list throws.
            set { mSteels[mSteels.Count - 1].mTopGou = value; }
        }

        internal string BotGou
        {
            // Only the first segment, built from the grid's last entry, gets this value; an empty
            // list throws.
            set { mSteels[0].mBotGou = value; }
        }

        internal LinkViewSteelArray(FloorGridView grid, int num, int x, string zhuang, Grand.JB_ZJ jb, int jietype, string jielength, int jieRound, bool dj03)
        {
            mSteels = new List<LinkViewSteel>();
            mX = x;
            mNum = num;
            // Walking the grid backwards puts grid[Count-1] at index 0; three entries give the
            // order grid[2], grid[1], grid[0].
            for (int j = grid.Count - 1; j >= 0; j--)
            {
                LinkViewSteel ls = new LinkViewSteel(grid[j], x, zhuang, jb, jietype, jielength, jieRound, "",dj03);
                mSteels.Add(ls);
            }
            // Links are set only after every segment has been added.
            SetUpDn();
        }

        internal void AddToRecord(RecordStep step)
        {
            for (int j = 0; j < mSteels.Count; j++)
            {
                mSteels[j].AddToRecord(step);
            }
        }

        internal int X
        {
            get { return mX; }
            set
            {
                mX = value;
                // Keeps every segment's mX in step with the array's.
                for (int j = 0; j < mSteels.Count; j++)
                {
                    mSteels[j].mX = value;
                }
            }
        }

        internal void SetUpDn()
        {
            // Stops at Count-1 so that index j+1 exists; with zero or one segment no links are
            // made.
            for (int j = 0; j < mSteels.Count - 1; j++)
            {
                int jj = j + 1;
                mSteels[j].UpSteel = mSteels[jj];
                mSteels[jj].DnSteel = mSteels[j];
            }
        }

        internal void DrawSteel(Forming.Monitor g)
        {
            for (int j = 0; j < mSteels.Count; j++)
            {
                mSteels[j].Draw(g, mNum, j);
            }
        }

        internal LinkViewSteelArray Clone()
        {
            LinkViewSteelArray sa = new LinkViewSteelArray();
            sa.mX = mX;
            sa.mNum = mNum;
            for (int j = 0; j < mSteels.Count; j++)
            {
                sa.mSteels.Add(mSteels[j].Clone());
            }
            // The copies are added without links, so the links are rebuilt among the copies.
            sa.SetUpDn();
            return sa;
        }

        /// <summary>
        /// Compares segments pairwise in order; mX and mNum are not compared.
        /// </summary>
        internal bool IsSame(LinkViewSteelArray sa)
        {
            if (mSteels.Count != sa.mSteels.Count)
            {
                return false;
            }
            for (int j = 0; j < mSteels.Count; j++)
            {
                if (!mSteels[j].IsSame(sa.mSteels[j]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
