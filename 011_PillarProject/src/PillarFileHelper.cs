namespace PillarProject
{
    /// <summary>
    /// Names of a project's files. Each floor is kept next to the project XML as
    /// "&lt;floor name&gt;" + Subfix (a SnowFile); save and open build the name the same way. The
    /// suffix the first release used is not in the repository.
    /// </summary>
    internal static class PillarFileHelper
    {
        internal const string Subfix = ".flr";
    }
}
