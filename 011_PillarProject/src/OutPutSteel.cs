/*
 * Pairs a WallIronSteel with a JB_ZJ value and a count, and writes one table row for it. IsEqual
 * matches entries only when both the JB_ZJ value and the steel agree. ToTable fills a BookOutput
 * row between Start and End. WallVertSteel is a VertSteel that also carries a ComplexWallType.
 */
using System.Windows.Forms;
using Forming;
using Grand;

namespace PillarProject
{
    class OutPutSteel
    {
        internal WallIronSteel mSteel;
        internal JB_ZJ mJB;
        internal int mCount;
        internal OutPutSteel(WallIronSteel steel, Grand.JB_ZJ jb, int count)
        {
            mSteel = steel;
            mJB = jb;
            mCount = count;
        }
        internal OutPutSteel(string str, Grand.JB_ZJ jb, int count,bool fJie)
        {
            mSteel = new WallIronSteel(str, fJie);
            mJB = jb;
            mCount = count;
        }
        internal bool IsEqual(OutPutSteel steel)
        {
            // Differing JB_ZJ values fail at once. Only then is the steel compared, which allows a
            // small length tolerance and swapped ends.
            if (mJB != steel.mJB)
            {
                return false;
            }
            return mSteel.IsEqual(steel.mSteel);
        }
        internal void ToTable(BookOutput book)
        {
            // An entry with a zero count adds no row, so Start and End are not called for it.
            if (mCount == 0)
            {
                return;
            }
            book.Start();
            book.JBZJ = (JB_2ZJ)mJB.ToString();
            book.SL = mCount;
            mSteel.ToTable(book);
            book.End();
        }
    }
    class WallVertSteel : VertSteel
    {
        internal ComplexWallType mWall;
    }
}
