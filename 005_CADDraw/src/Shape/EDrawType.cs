namespace CADDraw.Shape
{
    /// <summary>Grip kinds of a wall horizontal-bar block (ShuiPingJin.AddGrips); their names are the grip tags.</summary>
    public enum EDrawType
    {
        /// <summary>The label.</summary>
        HuaChengZaoJin,
        /// <summary>A bar line's start.</summary>
        HuaChengZaoJingJingZhao,
        /// <summary>A bar line's end.</summary>
        HuaChengZaoJingJingZhaoEnd,
        /// <summary>A bar line's middle.</summary>
        HuaChengZaoJingJingZhaoMid,
        /// <summary>The wall band around the bar.</summary>
        HuaChengZaoJinBCD,
    }
}
