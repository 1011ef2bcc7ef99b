namespace CADDraw.Tool
{
    public static partial class Tools
    {
        /// <summary>Whether the rebar-symbol replacements (GJFH.txt beside the plug-in) are there; the tool panel asks when it loads.</summary>
        public static bool IsExistsGJFH() => CADDraw.Control.DwgTool.Replace_GJFH.Count > 0;
    }
}
