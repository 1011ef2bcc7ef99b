using System;
using System.Runtime.InteropServices;
using Grand;

namespace JiChu
{
    /// <summary>
    /// 重写一个通过Polyline构建的Solid类
    /// 比Mog的类简洁
    /// </summary>
    public abstract class SolidBase : IDisposable
    {
        /// <summary>
        /// Solid 指针
        /// </summary>
        protected IntPtr mPtr = IntPtr.Zero;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ptsT">下放的点</param>
        /// <param name="ptsB">上放的点</param>
        /// <param name="count">点数</param>
        /// <returns>solid指针</returns>
        [DllImport("Arend.dll")]
        public static extern IntPtr CreateSolidA(Point3d[] ptsT, Point3d[] ptsB, int count);
        /// <summary>
        /// Pointers returned by the native calls are unmanaged memory that the garbage collector
        /// does not reclaim. They have to be released explicitly.
        /// </summary>
        [DllImport("Arend.dll")]
        public static extern void ReleaseSolid(IntPtr solid);

        /// <summary>
        /// 布尔运算
        /// </summary>
        /// <param name="sa">实体1</param>
        /// <param name="sb">实体2</param>
        /// <param name="oper">运算符 求交等</param>
        /// <returns>实体</returns>
        [DllImport("Arend.dll")]
        public static extern IntPtr BooleanOperation(IntPtr sa, IntPtr sb, int oper);

        /// <summary>
        /// 返回一个Solid的所有边线实体
        /// </summary>
        /// <param name="s">实体的指针</param>
        /// <returns>实体的线条指针</returns>
        [DllImport("Arend.dll")]
        public static extern IntPtr GetSolidPlines(IntPtr s);
        /// <summary>
        /// 释放线删除指针
        /// </summary>
        /// <param name="pline">实体的线条指针</param>
        [DllImport("Arend.dll")]
        public static extern void ReleasePlines(IntPtr pline);
        /// <summary>
        /// 获取到线的条数
        /// </summary>
        /// <param name="pline">实体的线条指针</param>
        /// <returns>线的条数</returns>
        [DllImport("Arend.dll")]
        public static extern int GetPlineCount(IntPtr pline);
        /// <summary>
        /// 一条线上的顶点数
        /// </summary>
        /// <param name="pline">实体的线条指针</param>
        /// <param name="i">线的索引</param>
        /// <returns>点数</returns>
        [DllImport("Arend.dll")]
        public static extern int GetPlinePointCount(IntPtr pline, int i);

        [DllImport("Arend.dll")]
        public static extern int GetPointCount(IntPtr pline);
        /// <summary>
        /// 获取实体边线上的顶点坐标
        /// </summary>
        /// <param name="pline">实体的线条指针</param>
        /// <param name="i">线的索引</param>
        /// <param name="x">顶点的横坐标</param>
        /// <param name="y">顶点的纵坐标</param>
        /// <param name="z">顶点的高度方向的竖坐标</param>
        [DllImport("Arend.dll")]
        public static extern void GetPlinesPoint(IntPtr pline, int i, ref double x, ref double y, ref double z);

        [DllImport("Arend.dll")]
        public static extern void GetPlineNormal(IntPtr pline, int i, ref double x, ref double y, ref double z);

        /// <summary>
        /// 获取一条线上的一个顶点的其中一个分量
        /// </summary>
        /// <param name="pline">实体的线条指针</param>
        /// <param name="i">线的索引</param>
        /// <param name="t">分向量的索引0：x 1：y 2：z </param>
        /// <returns>分量值</returns>
        [DllImport("Arend.dll")]
        public static extern int GetPlinePoint(IntPtr pline, int i, int t);

        /// <summary>
        /// 释放实体占用的内存
        /// </summary>
        public void Dispose()
        {
            // After release the pointer is set to zero, so a second Dispose does nothing.
            // SolidBase declares no finalizer, so native memory is only released through Dispose.
            if (mPtr != IntPtr.Zero)
            {
                SolidKernel.ReleasePlines(mPtr);
            }
            mPtr = IntPtr.Zero;
        }
        /// <summary>
        /// Derived types that do not override Count report 0.
        /// </summary>
        public virtual int Count => 0;
    }
}
