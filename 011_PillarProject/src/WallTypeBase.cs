/*
 * Base for wall types: it holds the floor, mBianHao, height and mDisBot, derives the wall's start
 * and end levels from them, and saves its own fields after the entity's.
 */
using System.Text;
using Snow;
using Forming;
using Grand;
using PillarOper;

namespace PillarProject
{
    abstract class WallTypeBase : Entity
    {
        internal PillarFloor mFloor;
        internal string mBianHao;
        internal int mHeight;
        internal int mDisBot;

        internal int Height { get { return mHeight; } }
        /// <summary>
        /// Needs mFloor set. Floor level 6000, mDisBot 200 and the default height 3000 give levels
        /// 6200 to 9200.
        /// </summary>
        internal int StartLevel { get { return mFloor.Level + mDisBot; } }
        internal int EndLevel { get { return StartLevel + Height; } }
        internal PillarFloor Floor { get { return mFloor; } set { mFloor = value; } }

        public WallTypeBase()
        {
            ; ; ;
            this.mBianHao = "";
            this.mHeight = 3000;
        }

        #region IO
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // After the base data come a zero byte, mBianHao, mHeight and mDisBot. mFloor is not
            // stored, so it has to be assigned after ReadFiele before StartLevel is used.
            ; ((ArrayStream)f).WriteByte(0); ((FStream)f).WriteText(mBianHao, Encoding.UTF8); ((FStream)f).WriteInt32(mHeight); ((FStream)f).WriteInt32(mDisBot);
        }
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            ; ((ArrayStream)f).ReadByte(); mBianHao = ((FStream)f).ReadText(Encoding.UTF8); mHeight = ((FStream)f).ReadInt32(); mDisBot = ((FStream)f).ReadInt32();
        }
        #endregion

        #region 工程量
        internal virtual void ToTable(Grand.BookOutput book)
        {
        }
        #endregion
    }
}
