namespace CADDraw.Shape
{
    // Type codes (XData item 1) CoverBianHao sorts the picked entities by; the codes of CommandEnum and EbBaoLuo.

    /// <summary>Line bars: the three plate bars (Ban, Fen, Yaban) and the thick-plate bar (Hou, 13, kept apart as in ETreeView).</summary>
    public enum BoardType { Ban = CommandEnum.钢铁, Fen = CommandEnum.图块连接线, Hou = CommandEnum.坡度, Yaban = CommandEnum.引线 }

    /// <summary>Distribution (分) and temperature (温) bar texts.</summary>
    public enum Ban_WendubanType { Fenban = 15, Wendu = 16 }

    /// <summary>The stirrup line (GuJin) and the hook outline (LaGou).</summary>
    public enum GuJinBzModuleType { GuJin = CommandEnum.钢梯踏步, GuJinbao = CommandEnum.拉钩 }

    /// <summary>The wall's vertical-bar line (Q_LiJin) and horizontal-bar block (Q_SPJ).</summary>
    public enum QbzComponentType { SpJ = CommandEnum.工况图块, LiJin = CommandEnum.钢梯栏杆 }

    /// <summary>The polyline bar (PolyLineShape).</summary>
    public enum QbzPolylineType { GuJia = CommandEnum.剖立面图 }

    /// <summary>The pile-cap block (JC_ChengTai).</summary>
    public enum GaizhuangState { ChengTai = EbBaoLuo.JCCT }
}
