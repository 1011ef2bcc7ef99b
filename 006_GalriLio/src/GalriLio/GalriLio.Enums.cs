/*
 * Shared enumerations; several are backed by byte, and some members carry EnumDescription or
 * EnumFileExp attributes.
 */
namespace GalriLio
{
    public enum ColumnEnum
    {
        Unknown,
        Name,
        Type,
        Model,
        Number,
        Millimeter
    }

    /// <summary>
    /// Backed by byte, so values must stay within 0–255. Members take implicit values from
    /// declaration order, so inserting a member shifts every later number.
    /// </summary>
    public enum DuanType : byte
    {
        UnKnown,
        StartWG,
        EndWG,
        Lae,
        LWG,
        [EnumDescription("对")]
        DuiHan,
        [EnumDescription("套")]
        TaoTong,
        [EnumDescription("搭")]
        DaJie,
        [EnumDescription("丝")]
        Si,
        [EnumDescription("反")]
        FT,
        /// <summary>Plug joint and cantilever end, set by WallSegment for sleeve-coupled bars; appended so stored values keep their numbers.</summary>
        插接,
        悬臂
    }

    /// <summary>
    /// Each member pairs an EnumDescription with an EnumFileExp. The implicit values are UnKnown 0,
    /// Left 1, Right 2, Top 3 and Bottom 4.
    /// </summary>
    public enum MenKanType : byte
    {
        [EnumDescription("未知")]
        [EnumFileExp(".rfmb")]
        UnKnown,
        [EnumFileExp(".rfl")]
        [EnumDescription("左门柱")]
        Left,
        [EnumDescription("右门柱")]
        [EnumFileExp(".rfr")]
        Right,
        [EnumFileExp(".rft")]
        [EnumDescription("门梁")]
        Top,
        [EnumDescription("门槛")]
        [EnumFileExp(".rfb")]
        Bottom
    }

    public enum NDuanType : byte
    {
        UnKnown ,
        Degrees45,
        Degrees90,
        Degrees135,
        Degrees180
    }

    public enum OutType : byte
    {
        /// <summary>
        /// The values follow declaration order, from 0 for 未知 up to 7 for 门梁下部.
        /// </summary>
        未知, 下部, 上部, 全部, 门柱, 门梁, 门柱下部, 门梁下部
    }

    public enum SetupEnum
    {
        Lae,
        LaF,
        Num,
        /// <summary>
        /// 包混凝土
        /// </summary>
        BHC,
        /// <summary>
        /// 接头
        /// </summary>
        JieTou
    }
}
