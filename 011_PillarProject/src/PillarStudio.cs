namespace PillarProject
{
    /// <summary>Defaults of the building's settings that no settings file gives.</summary>
    internal static class PillarStudio
    {
        internal static class RSty
        {
            /// <summary>
            /// The default relink distance (FloorGridView.mLianJieDis), in mm: how far in plan a bar of
            /// the column below may lie from a bar to be joined to it. Its two readers bind different
            /// names (GetLianJieDis Z and H, StickEntity.SetChongLian b and h), so the default names
            /// none and both read the same distance.
            /// </summary>
            internal const string Z20L14 = "100";
        }
    }
}
