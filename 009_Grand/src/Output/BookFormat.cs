using System.Collections.Generic;

namespace Grand
{
    /// <summary>
    /// One schedule row of a bar with an end shape at each side, in the row layout the members'
    /// WriteSheet lists use: { name (left blank for the member), shape, lengths, spec, count, note, "" }.
    /// The shape names the left and right end shapes ("#8+#12"); the lengths run along the bar,
    /// left tail × left leg × length × right leg × right tail, parts of 0 left out.
    /// </summary>
    public class BookFormat
    {
        int mLname, mRname, mLen, mSL;
        readonly int[] mLwg = new int[2], mRwg = new int[2];
        JB_ZJ mJB;
        string mBz = "";

        /// <summary>Shape number of the left end.</summary>
        public void SetLname(int n) { mLname = n; }
        public void SetRname(int n) { mRname = n; }
        /// <summary>Left end lengths: 0 the leg, 1 the tail.</summary>
        public void SetLwg(int i, int len) { mLwg[i] = len; }
        public void SetRwg(int i, int len) { mRwg[i] = len; }
        public void SetLen(int len) { mLen = len; }
        public void SetJB(JB_ZJ jb) { mJB = jb; }
        public void SetSL(int sl) { mSL = sl; }
        public void SetBz(string bz) { mBz = bz ?? ""; }

        /// <summary>The row.</summary>
        public string[] GetF()
        {
            var lens = new List<string>();
            foreach (int l in new[] { mLwg[1], mLwg[0], mLen, mRwg[0], mRwg[1] })
                if (l != 0) lens.Add(System.Math.Abs(l).ToString());
            return new string[] { "", "#" + mLname + "+#" + mRname, string.Join("×", lens), mJB.ToString(), mSL.ToString(), mBz, "" };
        }
    }
}
