/*
 * Sorts a 谷进 position on a pole into bottom, middle, top or core bands by its y coordinate. The
 * constructor stores the position and the around, takes the around's shape, then classifies. When
 * the around is non-null, the bottom and top bands are widened by JJ values from OutPutGuJin.
 */
using Grand;
using Snowe;
using PillarOper;

namespace PillarProject
{
    class GuJinPosWithType
    {
        internal double mY;
        //落位类型
        internal GuJinPos mType;

        private Arounds2 mAround;
        private StickShape mShape;
        /// <summary>
        /// 构造谷进落位信息
        /// </summary>
        /// <param name="pos">谷进在立杆上的y坐标</param>
        /// <param name="aro">出构造的根</param>
        internal GuJinPosWithType(double pos, Arounds2 aro, int botJiaMi,
            int topJiaMi, int beamHeight,int height)
        {
            mY = pos;
            mAround = aro;
            // When aro is null, mShape stays null and GetGuJinPos skips the JJ lookups, so both
            // widths stay 0.
            if (aro != null)
            {
                mShape = aro.GetShape();
            }
            GetGuJinPos(mY, botJiaMi, topJiaMi, beamHeight,height);
        }
        /// <summary>
        /// 读取谷进坐标
        /// </summary>
        /// <param name="ds">谷进在立杆中的坐标</param>
        private void GetGuJinPos(double ds, int botJiaMi,
            int topJiaMi, int beamHeight,int height)
        {
            int GBdis = 0;
            int HBdis = 0;
            if (mAround != null)
            {
                JB_ZJ_JJ info = OutPutGuJin.GetJbZj(mShape,
                    mAround, GuJinPos.Bot);
                GBdis = info.JJ;
                HBdis = OutPutGuJin.GetJbZj(mShape, mAround,
                    GuJinPos.Top).JJ;
            }
            // Example with botJiaMi 100, GBdis 20, height 3000, beamHeight 500, topJiaMi 100 and
            // HBdis 20: up to 120 is Bot, up to 2380 is Mid, up to 2500 is Top, and up to 3000 is
            // Core.
            if (ds <= botJiaMi + GBdis)
            {
                mType = GuJinPos.Bot;
            }
            else if (ds > botJiaMi + GBdis &&
            ds <= height - beamHeight - topJiaMi - HBdis)
            {
                mType = GuJinPos.Mid;
            }
            else if (ds > height - beamHeight - topJiaMi - HBdis &&
                ds <= height - beamHeight)
            {
                mType = GuJinPos.Top;
            }
            else if (ds > height - beamHeight && ds <= height)
            {
                // A ds above height matches no branch, so mType keeps its previous value.
                mType = GuJinPos.Core;
            }
        }
    }
}
