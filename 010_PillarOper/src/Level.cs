namespace PillarOper
{
    /// <summary>Marks of typed outline sizes.</summary>
    static class Level
    {
        /// <summary>
        /// Typed before a span (e.g. "*600") to resize the outline alone: bars and hoops are not
        /// carried along (SideLines.ReceiveInput).
        /// </summary>
        internal const string SystemReReadOnly = "*";
    }
}
