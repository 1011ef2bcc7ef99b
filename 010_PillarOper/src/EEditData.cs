namespace PillarOper
{
    /// <summary>
    /// Edit ids the outline dimensions set on the monitor: the id plus the gap index names the gap a
    /// typed value goes to. SideLines.ReceiveInput reads 'X' as a gap of the column lines (the row
    /// below the outline) and 'Y' as a gap of the row lines (the column at its left).
    /// </summary>
    static class EEditData
    {
        internal const string eELeft = "X";
        internal const string eETop = "Y";
    }
}
