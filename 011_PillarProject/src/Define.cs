namespace PillarProject
{
    /// <summary>Layer names the main window gives entities it draws.</summary>
    internal static class Define
    {
        /// <summary>
        /// The layer DrawRectangle puts its frames on; ZhuJiaoHu.ShiBieZhuDaYang picks the frames by
        /// this layer name.
        /// </summary>
        internal const string RectangleLayer = "PuBuJinDu";
    }
}
