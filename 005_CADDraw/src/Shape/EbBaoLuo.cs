namespace CADDraw.Shape
{
    /// <summary>
    /// Type codes (XData item 1) the rebar commands switch on. The four line-bar codes are the ones
    /// ComJT lists for lines (1, 6, 13, 14); the commands only ever test them together.
    /// </summary>
    public static class EbBaoLuo
    {
        public const short WQiang = 1;
        public const short LDJYS = 6;
        public const short LDJYJ = 13;
        public const short FZJYQ = 14;
        /// <summary>墙水平筋 block (Q_SPJ).</summary>
        public const short SPJY = 3;
        /// <summary>承台 block (JC_ChengTai).</summary>
        public const short JCCT = 6;
        /// <summary>Polyline bar (PolyLineShape).</summary>
        public const short FKrLineE = 17;
        /// <summary>Raft plate (PlateShape), kept in memory only; 8 is the lowest code no writer or reader uses.</summary>
        public const short Fa_Ban = 8;
    }
}
