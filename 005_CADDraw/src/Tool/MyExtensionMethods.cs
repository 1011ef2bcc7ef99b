namespace CADDraw.Tool
{
    /// <summary>Extension forms of the Tools helpers.</summary>
    public static class MyExtensionMethods
    {
        /// <summary>Rounds up to a multiple of step, as Tools.ceiling.</summary>
        public static int ceiling(this double value, int step) => Tools.ceiling(value, step);
    }
}
