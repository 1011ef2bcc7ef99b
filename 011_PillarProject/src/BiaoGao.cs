using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace PillarProject
{
    /// <summary>
    /// 表高的结构封装 内部的数值最高位是正负
    /// 24到30位为小数部分 2位小数
    /// 0-23位为整数部分
    /// </summary>
    public struct BiaoGao
    {
        private int Value;

        /// <summary>
        /// float->隐式->BiaoGao
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static implicit operator BiaoGao(float v)
        {
            var bg = new BiaoGao();
            bool isNegative = false;
            if (v < 0)
            {
                isNegative = true;
                v = -v;
            }
            // Truncation, not rounding, so 1.999 is stored as 1.99; the float is read as a decimal
            // first so its binary error does not lose a hundredth. The whole part must stay within
            // 24 bits (up to 16777215) or it spills into the hundredths bits.
            decimal d = (decimal) v;
            int integer = (int) Math.Truncate(d);
            d = (d - integer)*100; // 小数点后2位.比如"0.99米"*100 = "99"
            var dd = (byte) Math.Truncate(d); //转换为整数
            // For example, 3.25 packs as 3 | (25 << 24), and -3.25 also sets the top bit.
            bg.Value = (integer) | (dd << 24);
            if (isNegative) 
                bg.Value = bg.Value | int.MinValue; 
            return bg;
        }

        /// <summary>
        /// BiaoGao->显式->float
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static explicit operator float(BiaoGao b)
        {
            int i1 = b.Value & 16777215; // 1111  1111 1111 1111 1111 1111 
            // Mask 127 drops the sign bit, leaving the hundredths 0 to 99.
            int i2 = (int) ((uint) b.Value >> 24) & 127;
            bool isNegative = ((uint) b.Value >> 31) == 1;
            float f = i1;
            f += ((float) i2/100);
            if (isNegative) f = -f;
            return f;
        }

        // BiaoGao + int
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BiaoGao operator +(BiaoGao b, int h)
        {
            // h is added to the signed height, so adding 1 to -3.25 gives -2.25.
            return (BiaoGao)((float)b + h); // convert to float first
        }

        // BiaoGao + BiaoGao == BiaoGao
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BiaoGao operator +(BiaoGao b1, BiaoGao b2)
        {
            return (BiaoGao)((float)b1+(float)b2); // convert to float first
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if ((uint) Value >> 31 == 1)
            {
                sb.Append('-');
            }
            sb.Append((Value & 16777215).ToString());
            sb.Append('.');
            // "00" keeps 5 hundredths as ".05", not ".5".
            sb.Append(((Value >> 24) & 127).ToString("00"));

            return sb.ToString();
        }
    }
}
