using PillarOper;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// 识别柱内对象使用的内部数据结构
    /// </summary>
    class VertSteelPass : PillarVert
    {
        /// <summary>
        /// 柱内对象的引用
        /// </summary>
        VertSteel mVert;
        /// <summary>
        /// 构造函数
        /// </summary>
        internal VertSteelPass()
        {
        }
        /// <summary>
        /// 由柱内对象构造: the bar's point, 高/角 flags and spec, as ChangeToShape gives them.
        /// </summary>
        internal VertSteelPass(VertSteel vert)
            : base(vert.mPoint)
        {
            mVert = vert;
            IsGao = vert.IsGao;
            IsJao = vert.IsJao;
            JB = vert.JB;
        }
        /// <summary>
        /// 与柱内对象匹配
        /// </summary>
        /// <param name="k">是否有差异</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Setvalue(ref bool k)
        {
            // k is raised only when the point changes. The other fields are written back without
            // flagging a difference.
            if (Point != mVert.mPoint)
            {
                k = true;
                mVert.mPoint = Point;
            }
            mVert.IsGao = IsGao;
            mVert.IsJao = IsJao;
            mVert.JB = JB;
            mVert.JB2 = JB;
        }
    }
}
