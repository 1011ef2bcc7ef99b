namespace CADDraw.Control
{
    /// <summary>
    /// Prompt texts of the bar drawing commands (SDraw, Spolyg). Their texts exist nowhere and are no hidden
    /// strings: each stands as its own member name.
    /// </summary>
    public static class PtInfo
    {
        /// <summary>First point of a bar (SDraw).</summary>
        public static readonly string FirstPoint = nameof(FirstPoint);
        /// <summary>First point of a polyline bar (Spolyg).</summary>
        public static readonly string PtFirst = nameof(PtFirst);
        /// <summary>First point of the distribution range.</summary>
        public static readonly string BJFW_PickFirst = nameof(BJFW_PickFirst);
        /// <summary>Second point of the distribution range.</summary>
        public static readonly string BJFW_PickNext = nameof(BJFW_PickNext);
    }
}
