/*
 * Holds the fields shared by pile geometries and a lookup for their shape label. Subclasses
 * override GetIndices and GetOutline to give their own dimension values and outline points. The
 * base class returns only Depth as its index list and has no outline. GetShapeName picks a
 * resource string from Direction, and for Directions 0 to 2 it also checks Depth.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Grand;
using System.Runtime.CompilerServices;
/// <summary>
/// 名称：群桩类
/// 功能：用于描述桩的属性以及绘图方法
/// </summary>
namespace PileModel
{
    class PileGeometry
    {
        #region 变量
        internal int Depth;
        internal int Margin;
        internal string Label;
        internal PileSettings Settings;
        internal int Direction;
        internal Point3d BasePoint;
        #endregion

        #region 方法
        internal virtual List<int> GetIndices()
        {
            return new List<int>() { Depth };
        }
        internal virtual List<Point3d> GetOutline()
        {
            // Returns null here, so callers must expect null from any subclass that does not
            // override this.
            return null;
        }
        #endregion
        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PileGeometry()
        {
            // Every coordinate starts at Int32.MinValue rather than at the origin.
            BasePoint = new Point3d(Int32.MinValue, Int32.MinValue, Int32.MinValue);
            Label = "";
        }
        internal string GetShapeName()
        {
            string b = StringTable.ResourceStrings.GetString(550);
            // The default string stays for any Direction outside 0 to 5. It also stays for
            // Directions 0, 1 and 2 when Depth is zero or negative, so Direction 2 with Depth 0
            // keeps the default.
            switch (Direction)
            {
                case 0:
                case 1:
                    if (Depth > 0)
                        b = StringTable.ResourceStrings.GetString(564);
                    break;
                case 2:
                    if (Depth > 0)
                        b = StringTable.ResourceStrings.GetString(578);
                    break;
                case 3:
                    b = StringTable.ResourceStrings.GetString(592);
                    break;
                case 4:
                    b = StringTable.ResourceStrings.GetString(606);
                    break;
                case 5:
                    b = StringTable.ResourceStrings.GetString(620);
                    break;
            }
            return b;
        }
        #endregion
    }
}
