namespace Plus
{
    /// <summary>
    /// The names AxillaForm uses. The filter values are DXF names; the XData name is the one its own
    /// leader lines carry (TextLeader); the formula names are letters only, as ExpressionEvaluator reads them.
    /// </summary>
    internal static class Words
    {
        internal const string axila_layer1 = "axila_layer1";
        internal const string axila_layer2 = "axila_layer2";
        internal const string axila_filter0 = "<OR";
        internal const string LINE = "LINE";
        internal const string TEXT = "TEXT";
        internal const string auxiliary = "PLUS-MARINE-CONTOUR";
        internal const string axila_key4 = @"h=(\d+)";
        internal const string axila_font = "axilafont";
        internal const string axila_height = "axilaheight";
    }
}
