namespace CADDraw.Shape
{
    /// <summary>
    /// Type codes (XData item 1) by what AddPrefixSuffix and ZhaKai label or split: the line bars (the three
    /// plate bars and the plate-bottom bar, 13, which ETreeView also keeps apart), the vertical-bar line, the
    /// distribution and temperature texts, the wall block, the pile-cap block and the polyline bar.
    /// </summary>
    public enum BlockNames
    {
        制作钢板 = CommandEnum.钢铁,
        设计钢板 = CommandEnum.图块连接线,
        钢板标记线 = CommandEnum.引线,
        钢板板底 = CommandEnum.坡度,
        拉筋 = CommandEnum.钢梯栏杆,
        上标高预留长度标记文字 = 15,
        下标高预留长度标记文字 = 16,
        牛腿编号 = CommandEnum.工况图块,
        柱编号 = EbBaoLuo.JCCT,
        多段线 = CommandEnum.剖立面图,
    }
}
