using System.Drawing;

namespace PillarOper.Properties
{
    /// <summary>
    /// The images the detail editor names (no .resx survives): blank 16×16 placeholders, made once.
    /// </summary>
    internal static class Resources
    {
        static Bitmap quick, dela, delb;

        /// <summary>Button image of 快速创建.</summary>
        internal static Bitmap Quick { get { return quick ?? (quick = new Bitmap(16, 16)); } }
        /// <summary>Delete mark of a library node, hot and plain.</summary>
        internal static Bitmap DELA { get { return dela ?? (dela = new Bitmap(16, 16)); } }
        internal static Bitmap DELB { get { return delb ?? (delb = new Bitmap(16, 16)); } }
    }
}
