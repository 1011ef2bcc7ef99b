/*
 * A grip at a point with a tag that stores a second point in OldPoint and draws itself as two
 * green lines of width 3 crossing at zero.
 */
using System.Drawing;
using System.Windows.Forms;
using Grand;
using Forming;

namespace CrossGripShapes
{
    class ApexGrip : Grip
    {
        internal Pointf OldPoint;
        public ApexGrip(Pointf p, object tag, Pointf oldpoint)
            : base(p, tag, false)
        {
            OldPoint = oldpoint;
        }

        public override void WorldDraw(Grap g)
        {
            g.DrawLine(Color.Green, 3, new Point(-5, 0), new Point(6, 0));
            g.DrawLine(Color.Green, 3, new Point(0, -5), new Point(0, 6));
        }
    }
}
