namespace CADDraw.Tool
{
    /// <summary>Grip tags of the shapes' own grips.</summary>
    public static class Tool
    {
        /// <summary>The tag of a grip kind (a CommandEnum code), which the grip overrule compares.</summary>
        public static string GetPrefix(int kind) => "G" + kind;
    }
}
