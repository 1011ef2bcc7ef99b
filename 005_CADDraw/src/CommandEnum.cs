namespace CADDraw
{
    /// <summary>
    /// Type codes of the tagged entities (XData item 1) the display and grip overrules switch on.
    /// The codes of the kinds the plug-in writes are those its writers use; the kinds written by
    /// nothing in this project take codes none of the writers use (20 and up).
    /// </summary>
    public static class CommandEnum
    {
        // The four straight-bar codes of a Line (SteelShape), in the order the commands list them
        // (case 1, 6, 13, 14); the overrules treat the four alike.
        public const int 钢铁 = 1;
        public const int 图块连接线 = 6;
        public const int 坡度 = 13;
        public const int 引线 = 14;
        /// <summary>Wall horizontal-bar block (Q_SPJ, ShuiPingJin's code; EbBaoLuo.SPJY).</summary>
        public const int 工况图块 = 3;
        /// <summary>Vertical-bar line (Q_LiJin; VerticalRibShape's code).</summary>
        public const int 钢梯栏杆 = 4;
        /// <summary>Polyline bar (PolyLineShape).</summary>
        public const int 剖立面图 = 17;
        /// <summary>Locating-bar line (GuJin).</summary>
        public const int 钢梯踏步 = 18;
        /// <summary>Hook outline polyline (LaGou).</summary>
        public const int 拉钩 = 19;
        // Kinds nothing in this project writes: codes no writer uses.
        public const int 钢梯梁 = 20;
        /// <summary>Wall outline of the formwork plan (MuBanPolyline kinds 1, 2).</summary>
        public const int 板平台面图1 = 21;
        /// <summary>Beam outline of the formwork plan (MuBanPolyline kinds 3, 4).</summary>
        public const int 板平台面图2 = 22;
        /// <summary>Formwork solid (MuBanSolid3d).</summary>
        public const int 三维管廊 = 23;
        // Grip kinds of a Q_SPJ block (label, left end, right end, bottom edge); Tool.GetPrefix
        // turns them into grip tags.
        public const int 工况图块_标高 = 24;
        public const int 工况图块_左 = 25;
        public const int 工况图块_右 = 26;
        public const int 工况图块_下 = 27;
    }
}
