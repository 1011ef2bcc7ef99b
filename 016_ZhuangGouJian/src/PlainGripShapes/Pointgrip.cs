/*
 * A grip at a point with a tag that draws itself as a green cross: two lines of width 3 spanning
 * -5 to 6 on each axis.
 */
using System.Drawing;
using System.Windows.Forms;
using Grand;
using Forming;
namespace PlainGripShapes
{
    class PointGrip : Grip
    {
        public PointGrip(Pointf p, object tag)
            : base(p, tag, false)
        {

        }
        public override void WorldDraw(Grap g)
        {
            g.DrawLine(Color.Green, 3, new Point(-5, 0), new Point(6, 0));
            g.DrawLine(Color.Green, 3, new Point(0, -5), new Point(0, 6));
        }
    }
}
