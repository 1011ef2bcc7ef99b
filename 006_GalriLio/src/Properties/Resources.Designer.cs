namespace GalriLio.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx (the images of the panels and the four door-frame
    /// templates). An entry without content reads as null.
    /// </summary>
    internal static class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("GalriLio.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap check { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("check"); } }
        internal static System.Drawing.Bitmap good { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("good"); } }
        internal static System.Drawing.Bitmap good01 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("good01"); } }
        internal static System.Drawing.Bitmap back { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("back"); } }
        internal static System.Drawing.Bitmap back1 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("back1"); } }
        internal static System.Drawing.Bitmap notcheck { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("notcheck"); } }
        internal static System.Drawing.Bitmap SetupIcon { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SetupIcon"); } }
        internal static System.Drawing.Bitmap 剪力墙模式1 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("剪力墙模式1"); } }
        internal static System.Drawing.Bitmap 剪力墙模式3 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("剪力墙模式3"); } }
        internal static System.Drawing.Bitmap 清空配筋 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("清空配筋"); } }
        internal static System.Drawing.Bitmap 模板列表 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("模板列表"); } }
        internal static System.Drawing.Bitmap 恢复剪力墙1 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("恢复剪力墙1"); } }
        internal static System.Drawing.Bitmap 人防表 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("人防表"); } }
        internal static System.Drawing.Bitmap 人防表查看 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("人防表查看"); } }
        internal static System.Drawing.Bitmap 左弯钩 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("左弯钩"); } }
        internal static System.Drawing.Bitmap 右弯钩 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("右弯钩"); } }
        internal static System.Drawing.Bitmap Image正射 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Image正射"); } }
        internal static System.Drawing.Bitmap ImageYX { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ImageYX"); } }
        internal static System.Drawing.Bitmap ImageXY { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ImageXY"); } }
        internal static System.Drawing.Bitmap ImageIz { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ImageIz"); } }
        internal static System.Drawing.Bitmap Image3D90 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Image3D90"); } }
        internal static System.Drawing.Bitmap Image3D45 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Image3D45"); } }

        // Door-frame templates read by FigureList.LoadFromBytes.
        internal static byte[] 门梁 { get { return (byte[])ResourceManager.GetObject("门梁"); } }
        internal static byte[] 门槛 { get { return (byte[])ResourceManager.GetObject("门槛"); } }
        internal static byte[] 左门柱 { get { return (byte[])ResourceManager.GetObject("左门柱"); } }
        internal static byte[] 右门柱 { get { return (byte[])ResourceManager.GetObject("右门柱"); } }
    }
}
