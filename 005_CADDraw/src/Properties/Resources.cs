namespace CADDraw.Properties
{
    /// <summary>The plug-in's own pictures (Properties/Resources.resx).</summary>
    internal static class Resources
    {
        static readonly System.Resources.ResourceManager manager = new System.Resources.ResourceManager("CADDraw.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>The picture of the property panel's export button (导出钢筋数量表).</summary>
        internal static System.Drawing.Bitmap ExportTable => (System.Drawing.Bitmap)manager.GetObject(nameof(ExportTable));
    }
}
