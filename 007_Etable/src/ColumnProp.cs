using System.Drawing;

namespace Etable
{
    /// <summary>
    /// Stored layout of one schedule column: widths are unzoomed, Visible is 0 or 1.
    /// </summary>
    public class ColumnProp
    {
        public string Name;
        public string Text;
        public string Text2;
        public int Width;
        public int Visible;
        public Font font;
        public bool ReadOnly;
        public int DisplayIndex;
    }
}
