/*
 * Collects shared enums and small interfaces: joint kinds, joinable steel, screw options, quake
 * and concrete grades, a length constant and a hook for setting values.
 */
using Grand;

namespace PillarProject
{
    internal enum JieType
    {
        层,
        对,
        套,
        搭,
        单,
        双
    }

    internal interface IJoinSteel
    {
        Point2d Point { get; }
        void SetDownSteel(IJoinSteel dnSteel, bool ChangeDnLength);
        /// <summary>
        /// This is a plain int rather than the JieType enum, so callers must cast it to compare
        /// against enum members.
        /// </summary>
        int JieType { get; }
        int JieLength { get; }
        int Y { get; }
    }

    public enum Screw
    {
        [System.ComponentModel.Description("不使用螺旋箍")]
        N,
        [System.ComponentModel.Description("仅非核心区使用螺旋箍")]
        A,
        [System.ComponentModel.Description("全部使用螺旋箍")]
        B
    }

    public enum QuakeType
    {
        /// <summary>
        /// Numbering starts at 1, so each member's value equals its grade number.
        /// </summary>
        [System.ComponentModel.Description("一级")]
        One = 1,

        [System.ComponentModel.Description("二级")]
        Two,

        [System.ComponentModel.Description("三级")]
        Three,

        [System.ComponentModel.Description("四级")]
        Four,
    }

    public enum ConcreteType
    {
        /// <summary>
        /// Starting at 1 makes the values run in sequence, so C60 has the value 9.
        /// </summary>
        C20 = 1,
        C25,
        C30,
        C35,
        C40,
        C45,
        C50,
        C55,
        [System.ComponentModel.Description("≥60")]
        C60,
    }

    enum ConstValue
    {
        Min_Steel_Len = 10,
    }

    internal interface ISettingObj
    {
        void SetValue(object value);
    }
}
