namespace CADDraw.Attributes
{
    /// <summary>
    /// Texts of the 数字BIM ribbon tab. A label's text is its name. The commands its buttons queue are
    /// defined nowhere in the plug-in, and their names are not known: each holds its own member name.
    /// </summary>
    public static class EStr
    {
        public const string 板件策划规则 = nameof(板件策划规则);
        public const string 墙梁策划规则 = nameof(墙梁策划规则);
        public const string 板件策划规则_Command = nameof(板件策划规则_Command);
        public const string 墙梁策划规则_Command = nameof(墙梁策划规则_Command);
    }
}
