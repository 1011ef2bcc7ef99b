/*
 * A grip created at a point with a tag, adding nothing further.
 */
using System.Windows.Forms;
using Grand;
using Forming;
namespace BareGripShapes
{
    class Point3DGrip : Grip
    {
        public Point3DGrip(Pointf p, object tag) : base(p, tag, false)
       {

       }
    }
}
