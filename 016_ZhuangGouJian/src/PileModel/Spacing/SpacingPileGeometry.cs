/*
 * Describes a pile spacing by a start index and an end index, which GetIndices returns in that
 * order in place of the base Depth value. GetOutline is not overridden, so it still returns null.
 */
using System.Collections.Generic;
using Grand;
using System.Runtime.CompilerServices;
namespace PileModel.Spacing
{
    class SpacingPileGeometry : PileModel.PileGeometry
    {
        internal int StartIndex;
        internal int EndIndex;
        #region 方法
        internal override List<int> GetIndices()
        {
            return new List<int>() { StartIndex, EndIndex };
        }
        #endregion
        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SpacingPileGeometry()
        {
        }
        #endregion
    }
}
