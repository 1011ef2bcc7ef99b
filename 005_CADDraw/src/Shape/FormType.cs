namespace CADDraw.Shape
{
    /// <summary>
    /// Type codes (XData item 1) EJFJ converts and GaiBJFW recounts by. The codes the project writes are
    /// CommandEnum's: the line bars 1 (PuTong), 14 (DUO, DiJin's cover bars) and 13 (WG_HW); WG the polyline bar
    /// (17, the one code both commands take on a polyline); the vertical bar, stirrup and hook lines; the
    /// distribution/temperature texts; the formwork outlines. The formwork blocks, which nothing in the project
    /// writes, take codes no writer uses (10, 11).
    /// </summary>
    public enum FormType
    {
        PuTong = CommandEnum.钢铁,
        DUO = CommandEnum.引线,
        WG_HW = CommandEnum.坡度,
        WG = CommandEnum.剖立面图,
        Q_LiJin = CommandEnum.钢梯栏杆,
        GuJin = CommandEnum.钢梯踏步,
        LaGou = CommandEnum.拉钩,
        WZ = 15,
        WZ_Three = 16,
        MuBan_XuHaoAuto = CommandEnum.板平台面图1,
        MuBan_XuHaoYin = CommandEnum.板平台面图2,
        MuBan = 10,
        MuBan_XuHaoBlk = 11,
    }
}
