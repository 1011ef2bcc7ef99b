/*
 * Stores an elevation in four bytes as whole meters plus a millimeter part, and converts it to and
 * from meters as double and millimeters as int. Conversions into the struct, including the int
 * one, all pass through the double operator, which splits off sign, meters and millimeters; a
 * negative value under one meter keeps its sign in the millimeter part.
 */
using System;
using System.Runtime.InteropServices;
using Grand;

namespace PillarOper
{
    /// <summary>
    /// 标高结构。毫米单位
    /// </summary>
    [StructLayout (LayoutKind.Sequential, Size = 4)]
    public struct BIAOGAO
    {
        /// <summary>
        /// 高位，单位：米
        /// </summary>
        short mHv;

        /// <summary>
        /// 低位，单位：毫米
        /// </summary>
        short mLv;    // 有效范围：0 - 999（米为 0 的负标高存为负值）

        /// <summary>
        /// 将标高转换成浮点数米
        /// </summary>
        /// <param name="p">标高</param>
        /// <returns>浮点数米</returns>
        public static explicit operator double (BIAOGAO p)  // 将标高转换成浮点数米
        {
            // The millimeter part is applied away from zero, so mHv -2 with mLv 350 gives -2.35,
            // while mHv 0 with a negative mLv carries the sign itself, so -350 gives -0.35.
            var d = (double)p.mHv;
            if (d < 0)
                d -= p.mLv / 1000.0;
            else
                d += p.mLv / 1000.0;
            return d;
        }

        /// <summary>
        /// 将标高转换成整数 mm 单位
        /// </summary>
        /// <param name="p">毫米标高</param>
        /// <returns>整数</returns>
        public static explicit operator int (BIAOGAO p)  // 将标高转换成整数 mm 单位
        {
            var d = p.mHv * 1000;
            if (d < 0)
                d -= p.mLv;
            else
                d += p.mLv;
            return d;
        }

        // 将浮点数转换成标高

        public static explicit operator BIAOGAO (double p)  // 将浮点数转换成标高
        {
            int sign = p > 0 ? 1 : -1;
            if (p < 0)
                p = -p;
            double hv = Math.Truncate (p);
            p -= hv;
            p *= 1000;  // 计算为 mm
            // The fraction is truncated, not rounded; the 1e-6 keeps a product such as
            // 199.99999... from falling to 199, and 2.3456 gives 2 m and 345 mm.
            double lv = Math.Truncate (p + 1e-6);
            BIAOGAO retVal = new BIAOGAO ();
            retVal.mHv = (Int16)(hv * sign);
            retVal.mLv = (Int16)lv;
            if (retVal.mLv > 999)
                retVal.mLv = 999;
            // 米为 0 时负号由毫米部分保存
            if (sign < 0 && retVal.mHv == 0)
                retVal.mLv = (Int16)(-retVal.mLv);
            return retVal;
        }

        // 整数转换成标高

        public static explicit operator BIAOGAO (int p)  // 整数转换成标高
        {
            // -1500 becomes -1.5, which stores mHv -1 and mLv 500.
            double d = p / 1000.0;
            return (BIAOGAO)d;
        }
        public override string ToString ()
        {
            return ((double)this).ToString();
        }
    }
}
