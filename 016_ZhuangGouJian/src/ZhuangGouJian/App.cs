namespace ZhuangGouJian
{
    /// <summary>Application-wide state shared by the panels of this part.</summary>
    internal static class App
    {
        /// <summary>Name of the current project, put in front of table titles (TotalEntity); empty while none is named.</summary>
        internal static string 工程名称 = string.Empty;
    }
}
