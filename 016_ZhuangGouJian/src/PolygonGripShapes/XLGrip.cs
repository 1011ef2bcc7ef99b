/*
 * A grip at a point with a tag. It keeps that point in Origin, stores a given point array, and
 * draws itself as a filled square.
 */
using System.Drawing;
using System.Windows.Forms;
using Grand;
using Forming;

namespace PolygonGripShapes
{
    class XLGrip : Grip
    {
        internal Pointf Origin;
        Pointf[] points;
        public XLGrip(Pointf p, object tag, Pointf[] linePoints)
            : base(p, tag, false)
        {
           points = linePoints;
            Origin = p;
        }
        public override void WorldDraw(Grap g)
        {
            int r = 5;
            // The corners run from -5 to 6 on both axes, so the square is 11 units wide, filled
            // blue with a grey outline.
            Point[] p3 = { new Point(-r, -r), new Point(r + 1, -r), new Point(r + 1, r + 1), new Point(-r, r + 1) };
            g.FillPolygon(Color.FromArgb(0, 127, 255), p3);
            g.DrawPolygon(Color.FromArgb(91, 91, 91), 1, p3);

        }
    }
}
