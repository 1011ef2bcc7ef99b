namespace UtilityBeam
{
    /// <summary>
    /// Keywords a hook formula setting may hold instead of a formula (RooFingSetup.CalcWanGou compares
    /// the lower-cased setting with them). The texts exist nowhere else and are no hidden strings: each is
    /// its member's name, lower-cased as the comparison reads it.
    /// </summary>
    internal static class Common2016
    {
        internal static class GetWangouLiting97
        {
            /// <summary>The hook is 15d.</summary>
            internal const string L = "l";
            /// <summary>The hook makes the straight part up to the anchorage length.</summary>
            internal const string Min = "min";
        }
    }
}
