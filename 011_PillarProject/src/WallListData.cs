/*
 * Holds one wall entry: a name, a thickness and three rebar specs kept as parsed values but shown
 * and stored as text. The constructor and the string properties parse text with Extract, and the
 * getters turn the values back with ToString. WriteFile and ReadFile handle the same six items in
 * the same order, so any change to one must be mirrored in the other.
 */
using System.Text;
using System.ComponentModel;
using Grand;
using Snow;

namespace PillarProject
{
    internal class WallListData
    {
        internal string mName = "";
        internal int mWidth;
        internal JB_2ZJ_JJ mHor;
        internal JB_2ZJ_JJ mVert;

        // 拉钩横数 乘 竖数
        internal WallLaGou mLaGou;

        internal WallListData()
        {
            
        }

        /// <summary>
        /// All three spec strings go through Extract before being stored; no raw text is kept.
        /// </summary>
        internal WallListData(string name, int width, string hor, string vert, string lagou)
        {
            mName = name;
            mWidth = width;

            mHor = JB_2ZJ_JJ.Extract(ref hor, false).Value;
            mVert = JB_2ZJ_JJ.Extract(ref vert, false).Value;
            mLaGou = WallLaGou.Extract(ref lagou, false).Value;
        }

        [Category("墙")]
        [DisplayName("名称")]
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        [Category("墙")]
        [DisplayName("墙厚")]
        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        [Category("墙")]
        [DisplayName("水平筋")]
        public string HorString
        {
            get { return mHor.ToString(); }
            set { mHor = JB_2ZJ_JJ.Extract(ref value, false).Value; }
        }

        [Category("墙")]
        [DisplayName("立筋")]
        public string VertString
        {
            get { return mVert.ToString(); }
            set { mVert = JB_2ZJ_JJ.Extract(ref value, false).Value; }
        }

        [Category("墙")]
        [DisplayName("拉钩")]
        public string LaGouString
        {
            get { return mLaGou.ToString(); }
            set
            {
                // Text that Extract cannot turn into a value leaves the previous value in place,
                // unlike the Hor and Vert setters, which take Value directly.
                WallLaGou? a = WallLaGou.Extract(ref value, false);
                if (a.HasValue)
                    mLaGou = a.Value;
            }
        }

        internal void WriteFile(SnowFile f)
        {
            // The leading byte carries no data here, but ReadFile reads and skips it, so both
            // sides must keep it to stay aligned.
            f.WriteByte(0);  //   0

            f.WriteText(mName, Encoding.UTF8);  //    1

            f.WriteInt32(mWidth);   //  2

            f.WriteText(mHor.ToString(), Encoding.UTF8);   //   3

            f.WriteText(mVert.ToString(), Encoding.UTF8);  //   4

            f.WriteText(mLaGou.ToString(), Encoding.UTF8); //    5
        }

        internal void ReadFile(SnowFile f)
        {
            f.ReadByte();   //   0
            
            mName = f.ReadText(Encoding.UTF8);   //    1

            mWidth = f.ReadInt32();    //    2

            // Hor and Vert come back through an explicit string conversion, while the last item
            // below goes through Extract.
            mHor = (JB_2ZJ_JJ)f.ReadText(Encoding.UTF8);    //   3

            mVert = (JB_2ZJ_JJ)f.ReadText(Encoding.UTF8);   //    4

            string ss = f.ReadText(Encoding.UTF8);    //    5
            mLaGou = WallLaGou.Extract(ref ss, false).Value;
        }

        internal WallListData Clone()
        {
            // Every field is copied by hand, so a field added to the class must be added here as
            // well.
            WallListData d = new WallListData();
            d.mName = mName;
            d.mWidth = mWidth;
            d.mHor = mHor;
            d.mVert = mVert;
            d.mLaGou = mLaGou;

            return d;
        }
    }   //   WallListData
}   //   PillarProject
