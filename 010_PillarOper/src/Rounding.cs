/*
 * Snaps integers to allowed final digits: with no constraint it rounds to tens, with one value it
 * rounds to that modulus, and with several it picks the nearest allowed last-two-digit value
 * within each hundred. SetValue parses a text constraint into the sorted Modes array and ToString
 * renders it back, while ToData and the uint constructor pack and unpack up to four modes as bytes
 * for storage.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace PillarOper
{
    /// <summary>
    /// Rounding 约束类。提供指定末尾数字的有效性检查、计算齐整到末尾数字的整数值
    /// </summary>
    public class Rounding
    {
        /// <summary>
        /// 算法控制数组。约束的末尾数字
        /// </summary>
        int[] Modes;

        public Rounding ()
        {
        }

        /// <summary>
        /// 根据字符串提取初值构建约束类
        /// </summary>
        /// <param name="value">提取约束数据的字符串</param>
        public Rounding (string value)
        {
            SetValue (value);
        }

        /// <summary>
        /// 将数字齐整到约束范围
        /// </summary>
        /// <param name="value">待处理的数值</param>
        /// <returns>齐整后的数值</returns>
        public int Round (int value)
        {
            // 无约束，按 10 取整数
            if (Modes == null || Modes.Length == 0)
                return Round (value, 10);

            // 约束只含一个数，按此约束取整数
            if (Modes.Length == 1)
                return Round (value, Modes[0]);

            // 约束大于一个数
            int sign;
            // Rounding works on the magnitude and restores the sign at the end, so -1234 mirrors
            // 1234.
            if (value < 0) {
                sign = -1;
                value = -value;
            }
            else
                sign = 1;

            // 低两位数取值
            var d = value % 100;
            value -= d;

            // A remainder at or below the first mode snaps up to it, so with {20, 50, 80} even
            // 1200 becomes 1220.
            if (d <= Modes[0]) {
                // 小于第一个数
                return (value + Modes[0]) * sign;
            }
            else {
                for (int i = 1; i < Modes.Length; i++) {
                    // Each boundary is the integer midpoint of neighbouring modes: 1234 leaves 34,
                    // which is below (20+50)/2 = 35, so it becomes 1220.
                    if (d < (Modes[i] + Modes[i - 1]) / 2)
                        return (value + Modes[i - 1]) * sign;
                }

                // 超过，处理上限
                if (d <= (100 + Modes.Last ()) / 2) {
                    // 超过最后一个
                    return (value + Modes.Last ()) * sign;
                }
                else {
                    // 大于约束最大值
                    var m2 = Modes[0];
                    // Past the midpoint between the last mode and 100 the value moves to the next
                    // hundred, plus the first mode unless that exceeds 10 while the last is under
                    // 90; 1295 with {20, 50, 80} becomes 1300.
                    if (m2 > 10 && Modes.Last () < 90)
                        m2 = 0;
                    else {
                        m2 = Modes[0];
                    }
                    return (value + 100 + m2) * sign;
                }
            }
        }

        /// <summary>
        /// 将数齐整到指定的模数
        /// </summary>
        /// <param name="value">待处理的数</param>
        /// <param name="mod">模数</param>
        /// <returns>处理后的数</returns>
        public static int Round (int value, int mod)
        {
            int sign;
            if (value < 0) {
                sign = -1;
                value = -value;
            }
            else
                sign = 1;

            if (mod == 0)
                return value * sign;

            // Halves round away from zero: 1234 with mod 50 leaves 34, at least 25, giving 1250;
            // -1235 with mod 10 gives -1240.
            var d = value % mod;
            value -= d;
            if (d >= mod >> 1)
                value += mod;
            return value * sign;
        }

        /// <summary>
        /// 返回值约束字符串
        /// </summary>
        /// <returns>约束字符串</returns>
        public override string ToString ()
        {
            if (Modes == null || Modes.Length == 0)
                return "关闭";

            if (Modes.Length == 1)
                return Modes[0].ToString ();

            var sb = new StringBuilder ();
            sb.Append (Modes[0].ToString ());
            for (int i = 1; i < Modes.Length; i++) {
                sb.Append (',');
                sb.Append (Modes[i].ToString ());
            }
            return sb.ToString ();
        }

        /// <summary>
        /// 按约束字符串提取设置约束参数
        /// </summary>
        /// <param name="value">字符串</param>
        public void SetValue (string value)
        {
            // A lone number may be anything from 1 to 100 after taking its magnitude, while a list
            // keeps only values from 10 to 100.
            var d = Text.ToIntS (value);
            if (d.Count == 0) {
                Modes = null;
            }
            else if (d.Count == 1) {
                var m = Math.Abs (d[0]);
                if (m > 100)
                    m = 100;
                Modes = m == 0 ? null : new int[] { m };
            }
            else {
                var lst = new List<int> ();
                foreach (var m in d) {
                    // The four-item limit is counted before duplicates are removed, so
                    // "50,20,20,80,90" accepts 50, 20, 20 and 80 and ends as {20, 50, 80}.
                    if (m >= 10 && m <= 100 && lst.Count < 4)
                        lst.Add (m);
                }
                if (lst.Count == 0)
                    Modes = null;
                else {
                    lst = lst.Distinct ().ToList ();
                    lst.Sort ();
                    Modes = lst.ToArray ();
                }
            }
        }

        /// <summary>
        /// 获取持久化的数据（4字节无符号算法约束）
        /// </summary>
        /// <returns>持久化的数据</returns>
        public uint ToData ()
        {
            if (Modes == null || Modes.Length == 0)
                return 0;
            // Mode i occupies byte i, lowest first, so {20, 50, 80} packs to 0x503214.
            uint d = (uint)Modes[0];
            for (int i = 1; i < Modes.Length && i < 4; i++)
                d |= (uint)Modes[i] << (i << 3);
            return d;
        }

        /// <summary>
        /// 将持久化的数据（4字节无符号算法约束）提取到约束参数
        /// </summary>
        /// <param name="data">数据</param>
        public Rounding (uint data)
        {
            if (data == 0) {
                Modes = null;
                return;
            }

            var lst = new List<int> ();
            for (int i = 0; i < 4; i++) {
                var d = (int)data & 0xFF;
                // Unpacking stops at the first zero byte or a byte above 100, and a byte below 10
                // is accepted only in the first position, which lets a single small modulus such
                // as 5 survive the round trip.
                if (d == 0 || (d < 10 && i > 0) || d > 100)
                    break;
                lst.Add (d);
                data >>= 8;
            }

            if (lst.Count == 0)
                Modes = null;
            else
                Modes = lst.ToArray ();
        }
    }
}
