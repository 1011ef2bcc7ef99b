namespace CADDraw.Shape
{
    /// <summary>Shape names of the attribute command (SX).</summary>
    public static class ShapeName
    {
        /// <summary>
        /// Type codes (XData item 1) that pick SX's attribute dialog, with the entity type. All are codes the
        /// project's writers use (CommandEnum, EbBaoLuo): the four line-bar codes, 3 the wall block, 4 the vertical
        /// bar, 15/16 the distribution/temperature texts, 17 the polyline bar, 18 the stirrup line, 19 the hook
        /// outline and 0 the plate border (DiJin.CreateBorder, which keeps the plate thickness in item 2).
        /// </summary>
        public enum Name
        {
            Q_DMJQ = 0,
            Jiao = CommandEnum.钢铁,
            Q_SPJ = CommandEnum.工况图块,
            Q_LiJin = CommandEnum.钢梯栏杆,
            DuiJiao = CommandEnum.图块连接线,
            PingJiao = CommandEnum.坡度,
            H_AbovePingJiao = CommandEnum.引线,
            Q_WeiLanXian = 15,
            EQ_BA = 16,
            接头 = CommandEnum.剖立面图,
            剪刀撑 = CommandEnum.钢梯踏步,
            LaGou = CommandEnum.拉钩,
        }
    }
}
