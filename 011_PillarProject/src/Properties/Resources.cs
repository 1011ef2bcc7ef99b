using System.Drawing;

namespace PillarProject.Properties
{
    /// <summary>
    /// The images 011 names (no .resx survives): blank 16×16 placeholders, made once.
    /// </summary>
    internal static class Resources
    {
        static Bitmap jiahao_, qiege_, qigetupian_, open, lockImage, gou, gou2;

        /// <summary>Row-header marks of the DWG viewer's floor list: new floor (row 0), re-cut (selected row), has a drawing.</summary>
        internal static Bitmap jiahao { get { return jiahao_ ?? (jiahao_ = new Bitmap(16, 16)); } }
        internal static Bitmap qiege { get { return qiege_ ?? (qiege_ = new Bitmap(16, 16)); } }
        internal static Bitmap qigetupian { get { return qigetupian_ ?? (qigetupian_ = new Bitmap(16, 16)); } }
        /// <summary>Floor list row header: the open floor, a locked floor.</summary>
        internal static Bitmap Open { get { return open ?? (open = new Bitmap(16, 16)); } }
        internal static Bitmap Lock { get { return lockImage ?? (lockImage = new Bitmap(16, 16)); } }
        /// <summary>Column editor toggles: on (勾) and off.</summary>
        internal static Bitmap 勾 { get { return gou ?? (gou = new Bitmap(16, 16)); } }
        internal static Bitmap Gou2 { get { return gou2 ?? (gou2 = new Bitmap(16, 16)); } }
    }
}
