/*
 * Describes a joint choice with DisplayName labels: type, joint length as trimmed text and a stock
 * length clamped to a fixed range, which ToString joins with hyphens.
 */
using System;
using System.Linq;

namespace EvroZo
{
    /// <summary>
    /// 接头描述
    /// </summary>
    public struct JointDes {
        /// <summary>
        /// 接头长度
        /// </summary>
        string len;
        int ycl;
        ChineJointType type;
        /// <summary>
        /// 接头类型
        /// </summary>
        [System.ComponentModel.DisplayName("接头类型")]
        public ChineJointType Type {
            get => type;
            set => type = value;
        }
        [System.ComponentModel.DisplayName("接头长度")]
        public string Lenght
        {
            get => len;
            set => len = value.Trim();
        }
        [System.ComponentModel.DisplayName("原材长度")]
        public int YuanCan
        {
            get => ycl;
            // The sign is dropped and the value is clamped to 3000..180000, so -2000 becomes 3000
            // and 200000 becomes 180000. A default struct still reads 0.
            set => ycl = Math.Max(3000, Math.Min(180000, Math.Abs(value)));
        }

        public override string ToString() {
            return Type.ToString() + "-" + Lenght + "-" + YuanCan;
        }
    }

}
