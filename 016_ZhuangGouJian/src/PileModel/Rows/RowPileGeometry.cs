/*
 * Describes a row of piles as a straight span of length Spacing along X from BasePoint, with legs
 * of length Depth at both ends when Depth is not zero. Both overrides branch on Depth being zero:
 * that case gives one dimension and two points, and any other value gives three dimensions and
 * four points.
 */
using System.Collections.Generic;
using Grand;
using System.Runtime.CompilerServices;
namespace PileModel.Rows
{
    class RowPileGeometry:
        PileModel.PileGeometry
    {
        internal int Spacing;
        #region 方法
        internal override List<int> GetIndices()
        {
            if (Depth == 0)
                return new List<int>() { Spacing };
            else
                return new List<int>() { Depth, Spacing, Depth };
        }
        internal override List<Point3d> GetOutline()
        {
            List<Point3d> plist = new List<Point3d>() {
                BasePoint,
                BasePoint + Vector3d.XAxis * Spacing}
            ;
            if (Depth == 0)
                return plist;
            else
            {
                // Legs point along +Y by default, along -Z for Direction 0 and along +Z for
                // Direction 2. For example, Direction 2, Depth 5, base (0,0,0) and Spacing 10 give
                // (0,0,5), (0,0,0), (10,0,0), (10,0,5).
                Vector3d vX = Vector3d.YAxis;
                switch (Direction)
                {
                    case 0:
                        vX = new Vector3d(0, 0, -1);
                        break;
                    case 2:
                        vX = new Vector3d(0, 0, 1);
                        break;
                }
                plist.Insert(0, plist[0] + vX * Depth);
                // After the insert, index 2 holds the span's end point, so this leg goes at the
                // far end.
                plist.Add(plist[2] + vX * Depth);
                return plist;
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RowPileGeometry()
        {
        }
        #endregion
    }
}
