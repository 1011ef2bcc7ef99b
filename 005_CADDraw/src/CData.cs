namespace CADDraw
{
    /// <summary>
    /// Type codes (XData item 1) the wall export ExportToLb sorts the selected entities by. The codes the project
    /// writes take CommandEnum's values; DoorWindow, a door or window block no file writes, takes 10, the lowest code
    /// no writer or reader uses.
    /// </summary>
    public enum CData
    {
        /// <summary>A straight bar line (SteelShape), CommandEnum.钢铁.</summary>
        SteelClass = CommandEnum.钢铁,
        /// <summary>A wall horizontal-bar block (ShuiPingJin), CommandEnum.工况图块.</summary>
        BlockObject = CommandEnum.工况图块,
        /// <summary>A vertical-bar line (VerticalRibShape), CommandEnum.钢梯栏杆.</summary>
        LiJinClass = CommandEnum.钢梯栏杆,
        /// <summary>A bar line of a block's shape (SteelShape), CommandEnum.图块连接线.</summary>
        ShapeObject = CommandEnum.图块连接线,
        DoorWindow = 10,
    }
}
