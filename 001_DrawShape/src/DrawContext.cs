using System.Drawing;

namespace DrawShape
{
    /// <summary>
    /// What a shape draws on: the GDI+ surface and the scale from model units to pixels.
    /// </summary>
    public class DrawContext
    {
        public Graphics Graphics;
        public float Scale = 1f;

        public DrawContext(Graphics g)
        {
            Graphics = g;
        }
    }
}
