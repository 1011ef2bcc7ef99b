/*
 * A grip placed at a point with a tag that also stores a second point, OldPoint, given at
 * construction.
 */
using System.Windows.Forms;
using Grand;
using Forming;

namespace AnchorGripShapes
{
    class MidpointGrip : Grip
    {
        internal Pointf OldPoint;
        public MidpointGrip(Pointf p, object tag, Pointf oldpoint)
            : base(p, tag, false)
        {
            OldPoint = oldpoint;
        }
        public override void WorldDraw(Grap g)
        {

        }
    }
}
